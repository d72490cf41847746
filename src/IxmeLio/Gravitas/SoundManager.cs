/*
 * Collects sound requests and plays each registered sound at most once per window of just over 100
 * ms. Repeat requests within a window are merged into one playback at the loudest volume asked
 * for. Initialize must run first: Play indexes the dictionary directly, so an unregistered sound
 * throws KeyNotFoundException. The positional Play sets the volume from the Manhattan distance
 * between the source and each player's ship.
 */
namespace IxmeLio.Gravitas
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Audio;
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.Graphics;

	/// <summary>
	/// Compares sounds with == and hashes them with their own GetHashCode; the sound dictionary is
	/// built with this comparer.
	/// </summary>
	public class SoundEqualityComparer : IEqualityComparer<Sound>
	{
		private static SoundEqualityComparer defaultInstance;

		public static SoundEqualityComparer Default
		{
			get
			{
				// The shared instance is created on first access and reused afterwards.
				if (defaultInstance == null)
				{
					defaultInstance = new SoundEqualityComparer();
				}

				return defaultInstance;
			}
		}

		#region IEqualityComparer<Sound> Members

		public bool Equals(Sound x, Sound y)
		{
			return x == y;
		}

		public int GetHashCode(Sound obj)
		{
			return obj.GetHashCode();
		}

		#endregion
	}

	/// <summary>
	/// Simple class for consistently playing sounds across all contexts.
	/// </summary>
	public class SoundManager
	{
		/// <summary>
		/// Value to indicate time since last sound effect
		/// </summary>
		protected double elapsed;

		/// <summary>
		/// Strucutre to hold sound effect details
		/// </summary>
		public class SoundEffectStructure
		{
			public SoundEffect Effect;
			public bool Play;
			public float Volume;

			public SoundEffectStructure(SoundEffect effect)
			{
				Effect = effect;
				Play = false;
				Volume = 0;
			}
		}

		/// <summary>
		/// List of sounds to play
		/// </summary>
		protected Dictionary<Sound, SoundEffectStructure> soundsToPlay = new Dictionary<Sound, SoundEffectStructure>(SoundEqualityComparer.Default);

		/// <summary>
		/// Basic contstructor. Make sure you call Initialize
		/// </summary>
		public SoundManager()
		{
		}

		/// <summary>
		/// Initialize all sound effect
		/// </summary>
		public void Initialize()
		{
			//Initialize all sound effects
			soundsToPlay.Add(Sound.TorpedoLaunch, new SoundEffectStructure(GravitasGame.Instance.Content.Load<SoundEffect>("SFX/torpedosound")));
			soundsToPlay.Add(Sound.Warp, new SoundEffectStructure(GravitasGame.Instance.Content.Load<SoundEffect>("SFX/warp")));
			soundsToPlay.Add(Sound.TorpedoExplosion, new SoundEffectStructure(GravitasGame.Instance.Content.Load<SoundEffect>("SFX/torpedohitsound")));
			soundsToPlay.Add(Sound.ShipExplosion, new SoundEffectStructure(GravitasGame.Instance.Content.Load<SoundEffect>("SFX/shipexplosionsound")));
		}

		/// <summary>
		/// Play a sound
		/// </summary>
		/// <param name="sound">Sound to play</param>
		public void Play(Sound sound)
		{
			soundsToPlay[sound].Play = true;
			// Non-positional requests always play at full volume.
			soundsToPlay[sound].Volume = 1;
		}

		/// <summary>
		/// Play a sound lowering the volume depending on the distance between the locations
		/// </summary>
		/// <param name="sound">Sound to play</param>
		/// <param name="location">Soruce of sound</param>
		public void Play(Sound sound, Vector2 location)
		{
			//Keep track of the loweset attenuation
			float attenuation = 0;

			//Check every ship
			foreach (IPlayer p in GravitasGame.PlayerManager.Players)
			{
				Ship s = ((Player)p).Ship;

				//No attenuation?
				if (s.WorldPosition == location)
				{
					// A ship exactly at the source gives full volume and ends the scan.
					attenuation = 1f;
					break;
				}

				float distancemetric = Math.Abs(s.WorldPosition.X - location.X) + Math.Abs(s.WorldPosition.Y - location.Y);

				//Smaller distance means smaller attenuation
				attenuation += 400 / distancemetric;
			}

			soundsToPlay[sound].Play = true;
			attenuation = Math.Min(attenuation, 1f);
			// The volume is capped at 1, and then the louder of this request and any request
			// already pending in this window is kept.
			soundsToPlay[sound].Volume = Math.Max(attenuation, soundsToPlay[sound].Volume);
		}

		/// <summary>
		/// Update to play delayed sounds
		/// </summary>
		/// <param name="gameTime">Game time</param>
		public void Update(GameTime gameTime)
		{
			elapsed += gameTime.ElapsedGameTime.TotalSeconds;
			//Only play sound every 100ms
			if (elapsed > 0.100)
			{
				foreach (KeyValuePair<Sound, SoundEffectStructure> d in soundsToPlay)
				{
					if (d.Value.Play == true)
					{
						// Plays with pitch 0 and pan 0, then clears the volume and flag so the
						// next window starts silent.
						d.Value.Effect.Play(d.Value.Volume, 0, 0);
						d.Value.Volume = 0;
						d.Value.Play = false;
					}
				}
				// Elapsed resets to zero rather than carrying over the surplus, so each window is
				// measured from the last flush.
				elapsed = 0;
			}
		}
	}
}
