/*
 * Strongly typed access to the IxmeLio.Gravitas.Strings resource built from Strings.resx, in the
 * form of Strings_jp.Designer.cs: one property per entry, looked up in the current UI culture.
 */
#pragma warning disable 1591

namespace IxmeLio.Gravitas {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IxmeLio.Gravitas.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string _about_1 { get { return ResourceManager.GetString("_about_1", resourceCulture); } }
        internal static string _about_2 { get { return ResourceManager.GetString("_about_2", resourceCulture); } }
        internal static string _about_3 { get { return ResourceManager.GetString("_about_3", resourceCulture); } }
        internal static string _about_4 { get { return ResourceManager.GetString("_about_4", resourceCulture); } }
        internal static string _about_5 { get { return ResourceManager.GetString("_about_5", resourceCulture); } }
        internal static string _about_6 { get { return ResourceManager.GetString("_about_6", resourceCulture); } }
        internal static string _about_7 { get { return ResourceManager.GetString("_about_7", resourceCulture); } }
        internal static string _about_8 { get { return ResourceManager.GetString("_about_8", resourceCulture); } }
        internal static string _about_9 { get { return ResourceManager.GetString("_about_9", resourceCulture); } }
        internal static string _buy_about { get { return ResourceManager.GetString("_buy_about", resourceCulture); } }
        internal static string _change_color { get { return ResourceManager.GetString("_change_color", resourceCulture); } }
        internal static string _copyright_notice { get { return ResourceManager.GetString("_copyright_notice", resourceCulture); } }
        internal static string _first_to_x_points { get { return ResourceManager.GetString("_first_to_x_points", resourceCulture); } }
        internal static string _gamepad_controls_1_left { get { return ResourceManager.GetString("_gamepad_controls_1_left", resourceCulture); } }
        internal static string _gamepad_controls_1_right { get { return ResourceManager.GetString("_gamepad_controls_1_right", resourceCulture); } }
        internal static string _gamepad_controls_2_left { get { return ResourceManager.GetString("_gamepad_controls_2_left", resourceCulture); } }
        internal static string _gamepad_controls_2_right { get { return ResourceManager.GetString("_gamepad_controls_2_right", resourceCulture); } }
        internal static string _gamepad_controls_3_left { get { return ResourceManager.GetString("_gamepad_controls_3_left", resourceCulture); } }
        internal static string _gamepad_controls_3_right { get { return ResourceManager.GetString("_gamepad_controls_3_right", resourceCulture); } }
        internal static string _gamepad_controls_4_left { get { return ResourceManager.GetString("_gamepad_controls_4_left", resourceCulture); } }
        internal static string _gamepad_controls_4_right { get { return ResourceManager.GetString("_gamepad_controls_4_right", resourceCulture); } }
        internal static string _gamepad_controls_5_left { get { return ResourceManager.GetString("_gamepad_controls_5_left", resourceCulture); } }
        internal static string _gamepad_controls_5_right { get { return ResourceManager.GetString("_gamepad_controls_5_right", resourceCulture); } }
        internal static string _hours { get { return ResourceManager.GetString("_hours", resourceCulture); } }
        internal static string _innocents_killed { get { return ResourceManager.GetString("_innocents_killed", resourceCulture); } }
        internal static string _minutes { get { return ResourceManager.GetString("_minutes", resourceCulture); } }
        internal static string _seconds { get { return ResourceManager.GetString("_seconds", resourceCulture); } }
        internal static string _shot_time { get { return ResourceManager.GetString("_shot_time", resourceCulture); } }
        internal static string _stats_billion { get { return ResourceManager.GetString("_stats_billion", resourceCulture); } }
        internal static string _stats_decimal { get { return ResourceManager.GetString("_stats_decimal", resourceCulture); } }
        internal static string _stats_million { get { return ResourceManager.GetString("_stats_million", resourceCulture); } }
        internal static string _timespan_minutes_seconds { get { return ResourceManager.GetString("_timespan_minutes_seconds", resourceCulture); } }
        internal static string _trial_match_options { get { return ResourceManager.GetString("_trial_match_options", resourceCulture); } }
        internal static string _tutorial_firing_gamepad { get { return ResourceManager.GetString("_tutorial_firing_gamepad", resourceCulture); } }
        internal static string _tutorial_firing_keyboard_left { get { return ResourceManager.GetString("_tutorial_firing_keyboard_left", resourceCulture); } }
        internal static string _tutorial_firing_keyboard_right { get { return ResourceManager.GetString("_tutorial_firing_keyboard_right", resourceCulture); } }
        internal static string _tutorial_gameplay { get { return ResourceManager.GetString("_tutorial_gameplay", resourceCulture); } }
        internal static string _tutorial_gravity { get { return ResourceManager.GetString("_tutorial_gravity", resourceCulture); } }
        internal static string _tutorial_introduction { get { return ResourceManager.GetString("_tutorial_introduction", resourceCulture); } }
        internal static string _tutorial_power_gamepad { get { return ResourceManager.GetString("_tutorial_power_gamepad", resourceCulture); } }
        internal static string _tutorial_power_keyboard_left { get { return ResourceManager.GetString("_tutorial_power_keyboard_left", resourceCulture); } }
        internal static string _tutorial_power_keyboard_right { get { return ResourceManager.GetString("_tutorial_power_keyboard_right", resourceCulture); } }
        internal static string _tutorial_your_ship_gamepad { get { return ResourceManager.GetString("_tutorial_your_ship_gamepad", resourceCulture); } }
        internal static string _tutorial_your_ship_keyboard_left { get { return ResourceManager.GetString("_tutorial_your_ship_keyboard_left", resourceCulture); } }
        internal static string _tutorial_your_ship_keyboard_right { get { return ResourceManager.GetString("_tutorial_your_ship_keyboard_right", resourceCulture); } }
        internal static string _vs_player { get { return ResourceManager.GetString("_vs_player", resourceCulture); } }
        internal static string About { get { return ResourceManager.GetString("About", resourceCulture); } }
        internal static string AI_Players { get { return ResourceManager.GetString("AI_Players", resourceCulture); } }
        internal static string Aiming { get { return ResourceManager.GetString("Aiming", resourceCulture); } }
        internal static string Allow_gravity_map { get { return ResourceManager.GetString("Allow_gravity_map", resourceCulture); } }
        internal static string Back { get { return ResourceManager.GetString("Back", resourceCulture); } }
        internal static string Battle_Mode { get { return ResourceManager.GetString("Battle_Mode", resourceCulture); } }
        internal static string Begin { get { return ResourceManager.GetString("Begin", resourceCulture); } }
        internal static string Buy_Gravitas { get { return ResourceManager.GetString("Buy_Gravitas", resourceCulture); } }
        internal static string Buy_Now { get { return ResourceManager.GetString("Buy_Now", resourceCulture); } }
        internal static string Continue { get { return ResourceManager.GetString("Continue", resourceCulture); } }
        internal static string Controls { get { return ResourceManager.GetString("Controls", resourceCulture); } }
        internal static string Destroyed { get { return ResourceManager.GetString("Destroyed", resourceCulture); } }
        internal static string Double_Kill { get { return ResourceManager.GetString("Double_Kill", resourceCulture); } }
        internal static string Double_Kills { get { return ResourceManager.GetString("Double_Kills", resourceCulture); } }
        internal static string Enable_aim_line { get { return ResourceManager.GetString("Enable_aim_line", resourceCulture); } }
        internal static string Exit { get { return ResourceManager.GetString("Exit", resourceCulture); } }
        internal static string Final_Round { get { return ResourceManager.GetString("Final_Round", resourceCulture); } }
        internal static string Fire { get { return ResourceManager.GetString("Fire", resourceCulture); } }
        internal static string Fire_and_Warp { get { return ResourceManager.GetString("Fire_and_Warp", resourceCulture); } }
        internal static string Fire_Warp { get { return ResourceManager.GetString("Fire_Warp", resourceCulture); } }
        internal static string Firing { get { return ResourceManager.GetString("Firing", resourceCulture); } }
        internal static string First_Shot_Deaths { get { return ResourceManager.GetString("First_Shot_Deaths", resourceCulture); } }
        internal static string GamePad_Controls { get { return ResourceManager.GetString("GamePad_Controls", resourceCulture); } }
        internal static string Gamepad_Four { get { return ResourceManager.GetString("Gamepad_Four", resourceCulture); } }
        internal static string Gamepad_One { get { return ResourceManager.GetString("Gamepad_One", resourceCulture); } }
        internal static string Gamepad_Three { get { return ResourceManager.GetString("Gamepad_Three", resourceCulture); } }
        internal static string Gamepad_Two { get { return ResourceManager.GetString("Gamepad_Two", resourceCulture); } }
        internal static string Gameplay { get { return ResourceManager.GetString("Gameplay", resourceCulture); } }
        internal static string Gravity { get { return ResourceManager.GetString("Gravity", resourceCulture); } }
        internal static string Historical_Stats { get { return ResourceManager.GetString("Historical_Stats", resourceCulture); } }
        internal static string Innocents_Killed { get { return ResourceManager.GetString("Innocents_Killed", resourceCulture); } }
        internal static string Keyboard_Left { get { return ResourceManager.GetString("Keyboard_Left", resourceCulture); } }
        internal static string Keyboard_Right { get { return ResourceManager.GetString("Keyboard_Right", resourceCulture); } }
        internal static string Kill_Death_Ratio { get { return ResourceManager.GetString("Kill_Death_Ratio", resourceCulture); } }
        internal static string Match_Options { get { return ResourceManager.GetString("Match_Options", resourceCulture); } }
        internal static string Match_Over { get { return ResourceManager.GetString("Match_Over", resourceCulture); } }
        internal static string Match_Stats { get { return ResourceManager.GetString("Match_Stats", resourceCulture); } }
        internal static string Matches { get { return ResourceManager.GetString("Matches", resourceCulture); } }
        internal static string Multi_Kill { get { return ResourceManager.GetString("Multi_Kill", resourceCulture); } }
        internal static string Multi_Kills { get { return ResourceManager.GetString("Multi_Kills", resourceCulture); } }
        internal static string No { get { return ResourceManager.GetString("No", resourceCulture); } }
        internal static string None { get { return ResourceManager.GetString("None", resourceCulture); } }
        internal static string Paused { get { return ResourceManager.GetString("Paused", resourceCulture); } }
        internal static string Player_Missing { get { return ResourceManager.GetString("Player_Missing", resourceCulture); } }
        internal static string Players_Missing { get { return ResourceManager.GetString("Players_Missing", resourceCulture); } }
        internal static string Power { get { return ResourceManager.GetString("Power", resourceCulture); } }
        internal static string Press_1_to_join { get { return ResourceManager.GetString("Press_1_to_join", resourceCulture); } }
        internal static string Press_2_to_join { get { return ResourceManager.GetString("Press_2_to_join", resourceCulture); } }
        internal static string Press_A_when_ready { get { return ResourceManager.GetString("Press_A_when_ready", resourceCulture); } }
        internal static string Press_Back_to_go_back { get { return ResourceManager.GetString("Press_Back_to_go_back", resourceCulture); } }
        internal static string Press_Right_Ctrl_when_ready { get { return ResourceManager.GetString("Press_Right_Ctrl_when_ready", resourceCulture); } }
        internal static string Press_Space_when_ready { get { return ResourceManager.GetString("Press_Space_when_ready", resourceCulture); } }
        internal static string Press_Start { get { return ResourceManager.GetString("Press_Start", resourceCulture); } }
        internal static string Press_Start_to_continue { get { return ResourceManager.GetString("Press_Start_to_continue", resourceCulture); } }
        internal static string Press_Start_to_exit_tutorial { get { return ResourceManager.GetString("Press_Start_to_exit_tutorial", resourceCulture); } }
        internal static string Press_Start_to_join { get { return ResourceManager.GetString("Press_Start_to_join", resourceCulture); } }
        internal static string Press_X_to_buy { get { return ResourceManager.GetString("Press_X_to_buy", resourceCulture); } }
        internal static string Ready { get { return ResourceManager.GetString("Ready", resourceCulture); } }
        internal static string Round_limit { get { return ResourceManager.GetString("Round_limit", resourceCulture); } }
        internal static string Round_n_of_m { get { return ResourceManager.GetString("Round_n_of_m", resourceCulture); } }
        internal static string Score_limit { get { return ResourceManager.GetString("Score_limit", resourceCulture); } }
        internal static string Shot_time_limit { get { return ResourceManager.GetString("Shot_time_limit", resourceCulture); } }
        internal static string Shots_Fired { get { return ResourceManager.GetString("Shots_Fired", resourceCulture); } }
        internal static string Start_Match { get { return ResourceManager.GetString("Start_Match", resourceCulture); } }
        internal static string Stats { get { return ResourceManager.GetString("Stats", resourceCulture); } }
        internal static string Suicide { get { return ResourceManager.GetString("Suicide", resourceCulture); } }
        internal static string Suicides { get { return ResourceManager.GetString("Suicides", resourceCulture); } }
        internal static string Survivals { get { return ResourceManager.GetString("Survivals", resourceCulture); } }
        internal static string Survivor { get { return ResourceManager.GetString("Survivor", resourceCulture); } }
        internal static string Time_limit { get { return ResourceManager.GetString("Time_limit", resourceCulture); } }
        internal static string Time_out { get { return ResourceManager.GetString("Time_out", resourceCulture); } }
        internal static string Title_Screen { get { return ResourceManager.GetString("Title_Screen", resourceCulture); } }
        internal static string Total_Deaths { get { return ResourceManager.GetString("Total_Deaths", resourceCulture); } }
        internal static string Total_Kills { get { return ResourceManager.GetString("Total_Kills", resourceCulture); } }
        internal static string Total_Points { get { return ResourceManager.GetString("Total_Points", resourceCulture); } }
        internal static string Training_Mode { get { return ResourceManager.GetString("Training_Mode", resourceCulture); } }
        internal static string Traitor { get { return ResourceManager.GetString("Traitor", resourceCulture); } }
        internal static string Triple_Kill { get { return ResourceManager.GetString("Triple_Kill", resourceCulture); } }
        internal static string Triple_Kills { get { return ResourceManager.GetString("Triple_Kills", resourceCulture); } }
        internal static string Triple_Shot { get { return ResourceManager.GetString("Triple_Shot", resourceCulture); } }
        internal static string Triple_Shots { get { return ResourceManager.GetString("Triple_Shots", resourceCulture); } }
        internal static string Tutorial { get { return ResourceManager.GetString("Tutorial", resourceCulture); } }
        internal static string Vs_AI { get { return ResourceManager.GetString("Vs_AI", resourceCulture); } }
        internal static string Warp { get { return ResourceManager.GetString("Warp", resourceCulture); } }
        internal static string Warp_and_Fires { get { return ResourceManager.GetString("Warp_and_Fires", resourceCulture); } }
        internal static string Warp_Deaths { get { return ResourceManager.GetString("Warp_Deaths", resourceCulture); } }
        internal static string Warp_Kill { get { return ResourceManager.GetString("Warp_Kill", resourceCulture); } }
        internal static string Warp_Kills { get { return ResourceManager.GetString("Warp_Kills", resourceCulture); } }
        internal static string Warp_Suicide { get { return ResourceManager.GetString("Warp_Suicide", resourceCulture); } }
        internal static string Warp_Suicides { get { return ResourceManager.GetString("Warp_Suicides", resourceCulture); } }
        internal static string Warps { get { return ResourceManager.GetString("Warps", resourceCulture); } }
        internal static string Welcome_to_Gravitas { get { return ResourceManager.GetString("Welcome_to_Gravitas", resourceCulture); } }
        internal static string Yes { get { return ResourceManager.GetString("Yes", resourceCulture); } }
        internal static string Your_Ship { get { return ResourceManager.GetString("Your_Ship", resourceCulture); } }
    }
}
