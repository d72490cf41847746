/*
 * Runs the tutorial as a state machine over TutorialState, moving through Welcome, Introduction,
 * YourShip, Power, Firing, Gravity and Gameplay. setState runs the matching init method only when
 * the state actually changes. Each init rewrites the explanatory paragraph and may rebuild the
 * shared game arena with new settings and bounds, put the player's ship in it and swap the back
 * and continue actions. Update advances the current step and then acts on menu input. Draw renders
 * the heading, paragraph and prompts, adds the HUD on the later steps, and then draws the arena.
 * Init must be called before Update or Draw.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
	public class TutorialScreen
	{
		public TutorialState State;
		
		protected ScreenManager screenManager;
		
		/// <summary>
		/// The delegate reads the arena field when it runs, not when it is created, so it clears
		/// whatever arena Init assigned.
		/// </summary>
		protected readonly Action exitTutorialAction;
		/// <summary>
		/// The init methods replace these two actions on each step change. Update checks each one
		/// for null before calling it.
		/// </summary>
		protected Action backAction;
		protected Action continueAction;
		
		protected Player player;
		protected Arena arena;
		
		/// <summary>
		/// A single reusable buffer holds the word-wrapped text of the current step.
		/// </summary>
		protected StringBuilder paragraph = new StringBuilder(1024);
		
		/// <summary>
		/// A 1280x720 rectangle centered in the development resolution. It sets the word-wrap area,
		/// and its top edge anchors the arena strips for the YourShip, Power and Firing steps.
		/// </summary>
		protected static readonly Rectangle paragraphRect = XnaExtensions.CenteredRectangle(Graphics.DEV_WIDTH, Graphics.DEV_HEIGHT, 1280, 720);
		/// <summary>
		/// A static field, because AddPlayerWithShip takes its spawn position by ref and ref needs
		/// a variable. Every ship spawned here starts at the origin.
		/// </summary>
		protected static Vector2 zero = Vector2.Zero;
		
		public TutorialScreen(ScreenManager screenManager)
		{
			this.screenManager = screenManager;
			exitTutorialAction = delegate
			{
				screenManager.NextScreen = Screen.Title;
				arena.Clear();
			};
		}
		
		/// <summary>
		/// Setting Uninitialized first means the Welcome transition is never skipped by setState's
		/// same-state check, even when a previous run left State at Welcome.
		/// </summary>
		public void Init()
		{
			foreach (Player player in GravitasGame.PlayerManager.Players)
				player.LobbyReady = false;
			
			setState(TutorialState.Uninitialized);
			
			setState(TutorialState.Welcome);
			
			arena = Arena.GameArena;
			arena.State = ArenaState.AwaitingPlayers;
			arena.GameMode = GameMode.Tutorial;
		}
		
		/// <summary>
		/// The step's own update runs first. A confirm press then takes priority, and the return
		/// keeps a back press from also firing in the same frame.
		/// </summary>
		public void Update(float elapsed)
		{
			switch (State)
			{
				case TutorialState.Welcome: updateWelcome(); break;
				case TutorialState.Introduction: updateIntroduction(elapsed); break;
				case TutorialState.YourShip: updateYourShip(elapsed); break;
				case TutorialState.Power: updatePower(elapsed); break;
				case TutorialState.Firing: updateFiring(elapsed); break;
				case TutorialState.Gravity: updateGravity(elapsed); break;
				case TutorialState.Gameplay: updateGameplay(elapsed); break;
			}
			if (menuConfirmation() && continueAction != null)
			{
				continueAction();
				return;
			}
			if (menuBack() && backAction != null)
				backAction();
		}
		
		/// <summary>
		/// Reports a press only while ScreenManager.ButtonDown is false. Start, Enter or Space
		/// counts, and a press plays the menu sound.
		/// </summary>
		protected bool menuConfirmation()
		{
			KeyboardState keyState = Keyboard.GetState();
			if (!GravitasGame.ScreenManager.ButtonDown)
				if (GravitasGame.ScreenManager.IsButtonDown(Buttons.Start) ||
					keyState.IsKeyDown(Keys.Enter) ||
					keyState.IsKeyDown(Keys.Space))
				{
					GravitasGame.ScreenManager.MenuSoundPlay();
					return true;
				}
			return false;
		}

		/// <summary>
		/// Follows the same rule as menuConfirmation, but for Back or Escape.
		/// </summary>
		protected bool menuBack()
		{
			KeyboardState keyState = Keyboard.GetState();
			if (!GravitasGame.ScreenManager.ButtonDown)
				if (GravitasGame.ScreenManager.IsButtonDown(Buttons.Back) ||
					keyState.IsKeyDown(Keys.Escape))
				{
					GravitasGame.ScreenManager.MenuSoundPlay();
					return true;
				}
			return false;
		}

		/// <summary>
		/// Uninitialized, and any state not listed, draws nothing.
		/// </summary>
		public void Draw(SpriteBatch spriteBatch)
		{
			switch (State)
			{
				default: return;
				case TutorialState.Welcome: drawWelcome(spriteBatch); break;
				case TutorialState.Introduction: drawIntroduction(spriteBatch); break;
				case TutorialState.YourShip: drawYourShip(spriteBatch); break;
				case TutorialState.Power: drawPower(spriteBatch); break;
				case TutorialState.Firing: drawFiring(spriteBatch); break;
				case TutorialState.Gravity: drawGravity(spriteBatch); break;
				case TutorialState.Gameplay: drawGameplay(spriteBatch); break;
			}
		}
		
		/// <summary>
		/// Leaves Welcome as soon as an active player appears. The loop doesn't break, so a later
		/// active player in the same pass overwrites the chosen one, while setState ignores the
		/// repeated Introduction request.
		/// </summary>
		protected void updateWelcome()
		{
			GravitasGame.PlayerManager.Update(true);
			foreach (IPlayer iPlayer in GravitasGame.PlayerManager.Players)
			{
				Player player = iPlayer as Player;
				if (iPlayer != null && iPlayer.Active)
				{
					this.player = player;
					setState(TutorialState.Introduction);
				}
			}
		}
		
		protected void updateIntroduction(float elapsed)
		{
			// NoOp; this is just a description/controls explainer
		}
		
		/// <summary>
		/// From YourShip through Gameplay, each step runs the same simulation tick: the shared
		/// arena timing, then player input, then objects in this arena.
		/// </summary>
		protected void updateYourShip(float elapsed)
		{
			ArenaStatic.Update(elapsed);
			GravitasGame.PlayerManager.Update(true);
			GravitasGame.ObjectManager.Update(elapsed, arena);
		}
		
		protected void updatePower(float elapsed)
		{
			ArenaStatic.Update(elapsed);
			GravitasGame.PlayerManager.Update(true);
			GravitasGame.ObjectManager.Update(elapsed, arena);
		}
		
		protected void updateFiring(float elapsed)
		{
			ArenaStatic.Update(elapsed);
			GravitasGame.PlayerManager.Update(true);
			GravitasGame.ObjectManager.Update(elapsed, arena);
		}
		
		protected void updateGravity(float elapsed)
		{
			ArenaStatic.Update(elapsed);
			GravitasGame.PlayerManager.Update(true);
			GravitasGame.ObjectManager.Update(elapsed, arena);
		}
		
		protected void updateGameplay(float elapsed)
		{
			ArenaStatic.Update(elapsed);
			GravitasGame.PlayerManager.Update(true);
			GravitasGame.ObjectManager.Update(elapsed, arena);
		}
		
		protected void initWelcome()
		{
			// Welcome sets no continue action. Progress comes only from updateWelcome finding an
			// active player.
			backAction = exitTutorialAction;
		}
		
		protected void initIntroduction()
		{
			setParagraph(Strings._tutorial_introduction);
			backAction = exitTutorialAction;
			continueAction = delegate { setState(TutorialState.YourShip); };
		}
		
		/// <summary>
		/// The text follows the control scheme: keyboard index 0 gets the left-hand layout, any
		/// other keyboard index gets the right-hand layout, and a gamepad gets its own text.
		/// </summary>
		protected void initYourShip()
		{
			if (player.IsKeyboard)
			{
				if (player.KeyboardIndex == 0)
					setParagraph(Strings._tutorial_your_ship_keyboard_left);
				else
					setParagraph(Strings._tutorial_your_ship_keyboard_right);
			}
			else
				setParagraph(Strings._tutorial_your_ship_gamepad);
			
			// Clearing first means the arena holds only what this step adds.
			arena.Clear();
			arena.ArenaSettings.AccountForHud = false;
			arena.ArenaSettings.DrawAimLines = false;
			arena.ArenaSettings.FiringAllowed = false;
			arena.ArenaSettings.RecordStats = false;
			// Full-width strip whose top sits one font line below the paragraph's top, converted
			// to screen space by the menu zoom and offset. For example, with a font height of 30,
			// zoom 1, paragraphRect.Y 180 and MenuOffset.Y 0, y = 210 and height = 4*30*1 + 2*30 =
			// 180.
			arena.ArenaSettings.FullBounds = new Rectangle(
				Graphics.FullArea.X,
				(int)(GravitasGame.ScreenManager.MenuOffset.Y + (paragraphRect.Y + ScreenStyle.Default.MenuInfoFontHeight) * GravitasGame.ScreenManager.MenuZoom),
				Graphics.FullArea.Width,
				(int)(4 * ScreenStyle.Default.MenuInfoFontHeight * GravitasGame.ScreenManager.MenuZoom + 2 * ScreenStyle.Default.MenuInfoFontHeight));
			// The title-safe bounds are set to the same strip as the full bounds.
			arena.ArenaSettings.TitleSafeBounds = arena.ArenaSettings.FullBounds;
			arena.AddPlayerWithShip(player, ref zero);
			
			backAction = delegate { setState(TutorialState.Introduction); };
			continueAction = delegate { setState(TutorialState.Power); };
		}

		protected void initPower()
		{
			if (player.IsKeyboard)
			{
				if (player.KeyboardIndex == 0)
					setParagraph(Strings._tutorial_power_keyboard_left);
				else
					setParagraph(Strings._tutorial_power_keyboard_right);
			}
			else
				setParagraph(Strings._tutorial_power_gamepad);
			arena.Clear();
			arena.ArenaSettings.AccountForHud = false;
			arena.ArenaSettings.DrawAimLines = true;
			arena.ArenaSettings.FiringAllowed = false;
			arena.ArenaSettings.RecordStats = false;
			// The strip starts five font lines below the paragraph top and is six lines tall, both
			// scaled by the menu zoom. For example, with height 30, zoom 1 and paragraphRect.Y
			// 180, y = 330 and height = 180.
			arena.ArenaSettings.FullBounds = new Rectangle(
				Graphics.FullArea.X,
				(int)(GravitasGame.ScreenManager.MenuOffset.Y + (paragraphRect.Y + ScreenStyle.Default.MenuInfoFontHeight * 5) * GravitasGame.ScreenManager.MenuZoom),
				Graphics.FullArea.Width,
				(int)(6 * ScreenStyle.Default.MenuInfoFontHeight * GravitasGame.ScreenManager.MenuZoom));
			arena.ArenaSettings.TitleSafeBounds = arena.ArenaSettings.FullBounds;
			arena.AddPlayerWithShip(player, ref zero);
			
			backAction = delegate { setState(TutorialState.YourShip); };
			continueAction = delegate { setState(TutorialState.Firing); };
		}
		
		protected void initFiring()
		{
			if (player.IsKeyboard)
			{
				if (player.KeyboardIndex == 0)
					setParagraph(Strings._tutorial_firing_keyboard_left);
				else
					setParagraph(Strings._tutorial_firing_keyboard_right);
			}
			else
				setParagraph(Strings._tutorial_firing_gamepad);
			arena.Clear();
			arena.ArenaSettings.AccountForHud = false;
			arena.ArenaSettings.DrawAimLines = true;
			// Firing is enabled here, with a torpedo lifespan of 3, and AccountForTorpedos is
			// turned off.
			arena.ArenaSettings.AccountForTorpedos = false;
			arena.ArenaSettings.TorpedoLifespan = 3;
			arena.ArenaSettings.RecordStats = false;
			arena.ArenaSettings.FiringAllowed = true;
			// The arena is a narrow column at the right, pulled in by half the gap between the
			// full and title-safe widths. For example, with a full width of 1920 and a safe width
			// of 1728 the margin is 96, so x = 1440 - 96 = 1344 and width = 480 - 96 = 384. Its
			// vertical placement matches the Power step.
			arena.ArenaSettings.FullBounds = new Rectangle(Graphics.FullArea.Width * 3 / 4 - ((Graphics.FullArea.Width - Graphics.TitleSafeArea.Width) / 2), (int)(GravitasGame.ScreenManager.MenuOffset.Y + (paragraphRect.Y + ScreenStyle.Default.MenuInfoFontHeight * 5) * GravitasGame.ScreenManager.MenuZoom), Graphics.FullArea.Width / 4 - ((Graphics.FullArea.Width - Graphics.TitleSafeArea.Width) / 2), (int)(6 * ScreenStyle.Default.MenuInfoFontHeight * GravitasGame.ScreenManager.MenuZoom));
			arena.ArenaSettings.TitleSafeBounds = arena.ArenaSettings.FullBounds;
			arena.AddPlayerWithShip(player, ref zero);
			
			backAction = delegate { setState(TutorialState.Power); };
			continueAction = delegate { setState(TutorialState.Gravity); };
		}
		
		protected void initGravity()
		{
			setParagraph(Strings._tutorial_gravity);
			arena.Clear();
			arena.ArenaSettings.AccountForHud = false;
			arena.ArenaSettings.DrawAimLines = true;
			arena.ArenaSettings.AccountForTorpedos = true;
			// TorpedoLifespan is 0 here, and AccountForTorpedos is turned back on.
			arena.ArenaSettings.TorpedoLifespan = 0f;
			arena.ArenaSettings.RecordStats = false;
			arena.ArenaSettings.FiringAllowed = true;
			// The arena is the middle half of the screen's height at full width. For example, a
			// height of 1080 gives y = 270 and height = 540.
			arena.ArenaSettings.FullBounds = new Rectangle(Graphics.FullArea.X, Graphics.FullArea.Height / 4, Graphics.FullArea.Width, Graphics.FullArea.Height / 2);
			arena.ArenaSettings.TitleSafeBounds = arena.ArenaSettings.FullBounds;
			// After the copy, only the width is replaced with the title-safe width. The x stays at
			// the full area's left edge.
			arena.ArenaSettings.TitleSafeBounds.Width = Graphics.TitleSafeArea.Width;
			arena.AddPlayerWithShip(player, ref zero);
			arena.AddTutorialGravitySources();
			
			backAction = delegate { setState(TutorialState.Firing); };
			continueAction = delegate { setState(TutorialState.Gameplay); };
		}

		protected void initGameplay()
		{
			setParagraph(Strings._tutorial_gameplay);
			arena.Clear();
			arena.ArenaSettings.AccountForHud = false;
			arena.ArenaSettings.DrawAimLines = true;
			arena.ArenaSettings.AccountForTorpedos = true;
			arena.ArenaSettings.TorpedoLifespan = 0;
			arena.ArenaSettings.RecordStats = false;
			arena.ArenaSettings.FiringAllowed = true;
			// This writes the static match settings, not this arena's own settings.
			ArenaStatic.MatchSettings.ShotTimeLimit = 0;
			// The arena is the middle band, shifted 50 down and 60 shorter. For example, a height
			// of 1080 gives y = 320 and height = 480.
			arena.ArenaSettings.FullBounds = new Rectangle(Graphics.FullArea.X, Graphics.FullArea.Height / 4 + 50, Graphics.FullArea.Width, Graphics.FullArea.Height / 2 - 60);
			arena.ArenaSettings.TitleSafeBounds = arena.ArenaSettings.FullBounds;
			arena.ArenaSettings.TitleSafeBounds.Width = Graphics.TitleSafeArea.Width;
			arena.AddPlayerWithShip(player, ref zero);
			// An AI opponent spawns at the fixed position (-600, -200), while the player spawns at
			// the origin.
			Vector2 aiSpawn = new Vector2(-600f, -200f);
			arena.AddAIPlayerWithShip(ref aiSpawn);
			arena.AddTutorialGravitySources();
			
			backAction = delegate { setState(TutorialState.Gravity); };
			// Confirming on the last step leaves the tutorial and returns to the title screen.
			continueAction = exitTutorialAction;
		}
		
		/// <summary>
		/// Asking for the current state does nothing, so an init never re-runs and never resets its
		/// arena mid-step. Uninitialized falls to the default case and is only recorded.
		/// </summary>
		protected void setState(TutorialState state)
		{
			if (State == state)
				return;
			State = state;
			switch (state)
			{
				default: return;
				case TutorialState.Welcome: initWelcome(); break;
				case TutorialState.Introduction: initIntroduction(); break;
				case TutorialState.YourShip: initYourShip(); break;
				case TutorialState.Power: initPower(); break;
				case TutorialState.Firing: initFiring(); break;
				case TutorialState.Gravity: initGravity(); break;
				case TutorialState.Gameplay: initGameplay(); break;
			}
		}

		/// <summary>
		/// Only the Start prompt and the back prompt are shown here, with no paragraph and no
		/// arena.
		/// </summary>
		protected void drawWelcome(SpriteBatch spriteBatch)
		{
			GravitasGame.ScreenManager.SpriteBatchBeginMenu(spriteBatch);
			ScreenStyle.Default.DrawMenuHeading(spriteBatch, Strings.Welcome_to_Gravitas);
			ScreenStyle.Default.DrawBottomRightText(spriteBatch, Strings.Press_Start);
			drawBackText(spriteBatch);
			spriteBatch.End();
		}

		protected void drawIntroduction(SpriteBatch spriteBatch)
		{
			GravitasGame.ScreenManager.SpriteBatchBeginMenu(spriteBatch);
			ScreenStyle.Default.DrawMenuHeading(spriteBatch, Strings.Welcome_to_Gravitas);
			drawParagraph(spriteBatch);
			drawBackText(spriteBatch);
			drawContinueText(spriteBatch);
			spriteBatch.End();
		}

		protected void drawYourShip(SpriteBatch spriteBatch)
		{
			GravitasGame.ScreenManager.SpriteBatchBeginMenu(spriteBatch);
			ScreenStyle.Default.DrawMenuHeading(spriteBatch, Strings.Your_Ship);
			drawParagraph(spriteBatch);
			drawBackText(spriteBatch);
			drawContinueText(spriteBatch);
			spriteBatch.End();

			arena.Draw();
		}

		protected void drawPower(SpriteBatch spriteBatch)
		{
			GravitasGame.ScreenManager.SpriteBatchBeginMenu(spriteBatch);
			ScreenStyle.Default.DrawMenuHeading(spriteBatch, Strings.Power);
			drawParagraph(spriteBatch);
			drawBackText(spriteBatch);
			drawContinueText(spriteBatch);
			spriteBatch.End();

			// A second batch, using the Graphics.HudScale transform, draws the HUD outside the
			// menu batch. The arena is drawn after both batches have ended.
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Graphics.HudScale);
			player.Hud.Draw(spriteBatch);
			spriteBatch.End();

			arena.Draw();
		}

		protected void drawFiring(SpriteBatch spriteBatch)
		{
			GravitasGame.ScreenManager.SpriteBatchBeginMenu(spriteBatch);
			ScreenStyle.Default.DrawMenuHeading(spriteBatch, Strings.Firing);
			drawParagraph(spriteBatch);
			drawBackText(spriteBatch);
			drawContinueText(spriteBatch);
			spriteBatch.End();

			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Graphics.HudScale);
			player.Hud.Draw(spriteBatch);
			spriteBatch.End();

			arena.Draw();
		}

		protected void drawGravity(SpriteBatch spriteBatch)
		{
			GravitasGame.ScreenManager.SpriteBatchBeginMenu(spriteBatch);
			ScreenStyle.Default.DrawMenuHeading(spriteBatch, Strings.Gravity);
			drawParagraph(spriteBatch);
			drawBackText(spriteBatch);
			drawExitText(spriteBatch);
			spriteBatch.End();

			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Graphics.HudScale);
			player.Hud.Draw(spriteBatch);
			spriteBatch.End();

			arena.Draw();
		}

		protected void drawGameplay(SpriteBatch spriteBatch)
		{
			GravitasGame.ScreenManager.SpriteBatchBeginMenu(spriteBatch);
			ScreenStyle.Default.DrawMenuHeading(spriteBatch, Strings.Gameplay);
			drawParagraph(spriteBatch);
			drawBackText(spriteBatch);
			drawExitText(spriteBatch);
			spriteBatch.End();
			
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Graphics.HudScale);
			player.Hud.Draw(spriteBatch);
			spriteBatch.End();

			arena.Draw();
		}
		
		protected void setParagraph(string text)
		{
			// Setting Length to zero empties the builder but keeps its allocated capacity for
			// reuse.
			paragraph.Length = 0;
			// Wraps the text into the buffer to fit the width of paragraphRect, using the screen
			// manager's menu info font.
			text.WrapWord(paragraph, screenManager.MenuInfoFont, paragraphRect);
		}
		
		protected void drawParagraph(SpriteBatch spriteBatch)
		{
			ScreenStyle.Default.DrawParagraphText(spriteBatch, paragraph);
		}
		
		protected void drawContinueText(SpriteBatch spriteBatch)
		{
			ScreenStyle.Default.DrawBottomRightText(spriteBatch, Strings.Press_Start_to_continue);
		}

		protected void drawExitText(SpriteBatch spriteBatch)
		{
			ScreenStyle.Default.DrawBottomRightText(spriteBatch, Strings.Press_Start_to_exit_tutorial);
		}
		
		protected void drawBackText(SpriteBatch spriteBatch)
		{
			ScreenStyle.Default.DrawBottomLeftText(spriteBatch, Strings.Press_Back_to_go_back);
		}
	}
}
