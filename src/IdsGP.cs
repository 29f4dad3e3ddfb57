/// <summary>
/// Gathers 108 string constants, 99 prefixed achievement_ and 9 prefixed leaderboard_, so other
/// code can refer to each achievement or leaderboard id by a named symbol instead of repeating a
/// literal. The class has no state, no methods and no order of calls; nothing here links a constant
/// to a game event. Each member is const, so its value is copied into every assembly that uses it
/// at compile time, and changing a value means rebuilding those callers too. Members are not
/// sorted, so find one by name rather than by position.
/// </summary>
public static class IdsGP
{ 
	/// <summary>
	/// Achievement and leaderboard members are interleaved, so filtering by the achievement_ or
	/// leaderboard_ prefix is the reliable way to list one kind.
	/// </summary>
	public const string achievement_of_cabbages_and_kings = "<achievement_of_cabbages_and_kings>";

	public const string achievement_free_lunch = "<achievement_free_lunch>";

	/// <summary>
	/// First of fifteen collected_animal members numbered 1 to 15; only this one has a double
	/// underscore before its number, so a name built as collected_animal_ plus a number would not
	/// match it.
	/// </summary>
	public const string achievement_collected_animal__1 = "<achievement_collected_animal__1>";

	public const string achievement_domino_derby = "<achievement_domino_derby>";

	public const string achievement_annoy_gardener = "<achievement_annoy_gardener>";

	public const string achievement_mmmm_candy = "<achievement_mmmm_candy>";

	/// <summary>
	/// House, garden and playground each have both a plain and a time_trial leaderboard; school,
	/// farm and jumpy_dog_mini_game have only a plain one.
	/// </summary>
	public const string leaderboard_house_time_trial_leaderboard = "<leaderboard_house_time_trial_leaderboard>";

	public const string leaderboard_school_leaderboard = "<leaderboard_school_leaderboard>";

	public const string leaderboard_farm_leaderboard = "<leaderboard_farm_leaderboard>";

	public const string achievement_dance_dance_dance = "<achievement_dance_dance_dance>";

	public const string achievement_double_multiplayer_winner = "<achievement_double_multiplayer_winner>";

	public const string achievement_blackjack = "<achievement_blackjack>";

	public const string achievement_light_it_up = "<achievement_light_it_up>";

	public const string leaderboard_garden_leaderboard = "<leaderboard_garden_leaderboard>";

	public const string achievement_corner_pocket = "<achievement_corner_pocket>";

	public const string achievement_scratch_scratch_scratch = "<achievement_scratch_scratch_scratch>";

	public const string achievement_namaste = "<achievement_namaste>";

	public const string achievement_naughty_doggy = "<achievement_naughty_doggy>";

	public const string achievement_park_tractor = "<achievement_park_tractor>";

	public const string achievement_popcorn_time = "<achievement_popcorn_time>";

	public const string achievement_here_fishy_fishy = "<achievement_here_fishy_fishy>";

	public const string achievement_scaredy_cat = "<achievement_scaredy_cat>";

	public const string leaderboard_house_leaderboard = "<leaderboard_house_leaderboard>";

	public const string achievement_waffling_away = "<achievement_waffling_away>";

	public const string achievement_annoy_boy = "<achievement_annoy_boy>";

	public const string achievement_shred_it = "<achievement_shred_it>";

	public const string achievement_swing_set = "<achievement_swing_set>";

	public const string achievement_ride_bicycle = "<achievement_ride_bicycle>";

	public const string achievement_wake_up_sleep_head = "<achievement_wake_up_sleep_head>";

	public const string achievement_wakey_wakey = "<achievement_wakey_wakey>";

	public const string achievement_roller_coaster = "<achievement_roller_coaster>";

	/// <summary>
	/// Numbers 3 and 10 of the collected_animal series are declared far from their neighbours, so
	/// check the whole class before adding another number to avoid a duplicate name.
	/// </summary>
	public const string achievement_collected_animal_2 = "<achievement_collected_animal_2>";

	public const string achievement_annoy_mom = "<achievement_annoy_mom>";

	public const string achievement_collected_animal_4 = "<achievement_collected_animal_4>";

	public const string achievement_collected_animal_5 = "<achievement_collected_animal_5>";

	public const string achievement_collected_animal_6 = "<achievement_collected_animal_6>";

	public const string achievement_collected_animal_7 = "<achievement_collected_animal_7>";

	public const string achievement_collected_animal_8 = "<achievement_collected_animal_8>";

	public const string achievement_collected_animal_9 = "<achievement_collected_animal_9>";

	public const string achievement_zip_it = "<achievement_zip_it>";

	public const string achievement_five_times_champ = "<achievement_five_times_champ>";

	public const string achievement_boat_cruise = "<achievement_boat_cruise>";

	/// <summary>
	/// Numbers 11 to 15 sit together here, while 4 to 9 are declared just above and 10 further
	/// down.
	/// </summary>
	public const string achievement_collected_animal_11 = "<achievement_collected_animal_11>";

	public const string achievement_collected_animal_12 = "<achievement_collected_animal_12>";

	public const string achievement_collected_animal_13 = "<achievement_collected_animal_13>";

	public const string achievement_collected_animal_14 = "<achievement_collected_animal_14>";

	public const string achievement_collected_animal_15 = "<achievement_collected_animal_15>";

	public const string achievement_bounce_bounce_bounce = "<achievement_bounce_bounce_bounce>";

	public const string achievement_slip_and_slide = "<achievement_slip_and_slide>";

	public const string achievement_have_a_doze = "<achievement_have_a_doze>";

	public const string achievement_spin_spin_spin = "<achievement_spin_spin_spin>";

	public const string leaderboard_garden_time_trial_leaderboard = "<leaderboard_garden_time_trial_leaderboard>";

	public const string achievement_giddy_up = "<achievement_giddy_up>";

	public const string achievement_nap_nap_time = "<achievement_nap_nap_time>";

	public const string achievement_mulitplayer_prince = "<achievement_mulitplayer_prince>";

	public const string achievement_roller_disco = "<achievement_roller_disco>";

	public const string achievement_big_box_bash = "<achievement_big_box_bash>";

	public const string achievement_tvs_off = "<achievement_tvs_off>";

	public const string achievement_bunnies = "<achievement_bunnies>";

	public const string achievement_collected_animal_10 = "<achievement_collected_animal_10>";

	public const string achievement_tp_avalanche = "<achievement_tp_avalanche>";

	/// <summary>
	/// As a const string, each member can serve as a case label in a switch over an id string,
	/// which a static readonly field could not.
	/// </summary>
	public const string achievement_1_multiplayer_win = "<achievement_1_multiplayer_win>";

	public const string leaderboard_playground_leaderboard = "<leaderboard_playground_leaderboard>";

	public const string achievement_mutiplayer_guru = "<achievement_mutiplayer_guru>";

	/// <summary>
	/// This is the only leaderboard member whose name refers to a mini game rather than to a place
	/// such as house, school or farm.
	/// </summary>
	public const string leaderboard_jumpy_dog_mini_game_leaderboard = "<leaderboard_jumpy_dog_mini_game_leaderboard>";

	public const string achievement_barrel_boom = "<achievement_barrel_boom>";

	public const string achievement_smash_computer = "<achievement_smash_computer>";

	public const string achievement_feed_the_birds = "<achievement_feed_the_birds>";

	public const string achievement_keep_on_trucking = "<achievement_keep_on_trucking>";

	public const string achievement_scare_librarian = "<achievement_scare_librarian>";

	public const string achievement_find_the_fish = "<achievement_find_the_fish>";

	public const string achievement_attack_the_tank = "<achievement_attack_the_tank>";

	public const string achievement_pro_skater = "<achievement_pro_skater>";

	public const string achievement_mint_sauce = "<achievement_mint_sauce>";

	public const string achievement_ice_cream_fun = "<achievement_ice_cream_fun>";

	public const string achievement_fly_away = "<achievement_fly_away>";

	public const string achievement_rehydrate = "<achievement_rehydrate>";

	public const string achievement_ive_got_a_brand_new_combine_harvester = "<achievement_ive_got_a_brand_new_combine_harvester>";

	public const string achievement_whats_new = "<achievement_whats_new>";

	public const string achievement_multiplayer_king = "<achievement_multiplayer_king>";

	public const string achievement_scare_girls = "<achievement_scare_girls>";

	public const string achievement_squishy_squash = "<achievement_squishy_squash>";

	public const string achievement_donuts = "<achievement_donuts>";

	public const string achievement_magic_animal = "<achievement_magic_animal>";

	/// <summary>
	/// Pairs with leaderboard_playground_leaderboard, just as the house and garden time_trial
	/// members pair with their plain leaderboards.
	/// </summary>
	public const string leaderboard_playground_time_trial_leaderboard = "<leaderboard_playground_time_trial_leaderboard>";

	public const string achievement_tea_time = "<achievement_tea_time>";

	public const string achievement_multiplayer_zen = "<achievement_multiplayer_zen>";

	public const string achievement_ooooh_ahhhh_fireworks = "<achievement_ooooh_ahhhh_fireworks>";

	public const string achievement_rock_n_roll = "<achievement_rock_n_roll>";

	public const string achievement_fire_fire = "<achievement_fire_fire>";

	public const string achievement_squirrel_friend = "<achievement_squirrel_friend>";

	public const string achievement_hamburgers_are_yummy = "<achievement_hamburgers_are_yummy>";

	public const string achievement_laptop_smash = "<achievement_laptop_smash>";

	public const string achievement_we_dont_need_no_education = "<achievement_we_dont_need_no_education>";

	public const string achievement_10_pumpkins = "<achievement_10_pumpkins>";

	public const string achievement_collected_animal_3 = "<achievement_collected_animal_3>";

	public const string achievement_annoy_girl = "<achievement_annoy_girl>";

	public const string achievement_boing_boing_boing = "<achievement_boing_boing_boing>";

	public const string achievement_attack_the_chickens = "<achievement_attack_the_chickens>";

	public const string achievement_find_the_mouse = "<achievement_find_the_mouse>";

	public const string achievement_foam_party = "<achievement_foam_party>";

	public const string achievement_annoy_dad = "<achievement_annoy_dad>";

	public const string achievement_twinkle_twinkle_little_star = "<achievement_twinkle_twinkle_little_star>";

	public const string achievement_burnt_chops = "<achievement_burnt_chops>";

	public const string achievement_you_scream_i_scream_we_all_scream_for_ice_cream = "<achievement_you_scream_i_scream_we_all_scream_for_ice_cream>";

	public const string achievement_scare_duck = "<achievement_scare_duck>";

	public const string achievement_jammin_on_the_beach = "<achievement_jammin_on_the_beach>";

	/// <summary>
	/// This is the last member; new ids can go anywhere, since nothing in the class depends on
	/// member order.
	/// </summary>
	public const string achievement_youve_got_mail = "<achievement_youve_got_mail>";

}
