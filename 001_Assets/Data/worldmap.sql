-- World map, dungeons and limited dungeons: a hard difficulty of the forest road, a
-- shrine with a cooldown, a tower with one attempt a day, a second act not yet reached, and
-- limited dungeons (one bought with gems during its event, one to come; the store's file has the
-- treasure and guild vaults).
INSERT INTO dungeon (id, name, display_name, limited_tag, arena_height, arena_width, currency_rewards, difficulty_display_name, event_text, difficulty_power, display_order, enemy_hero_starting_positions, energy_cost, group_id, heroes, hero_starting_positions, num_battles, num_player_heroes, type, level_prefab_name, level_lightmap_name, level_ambient_color, loot_category_group_id, loot_multiplier_cost, requirement_list, spirit_cost, stamina_cost, player_xp_reward, always_show_auto_battle, cooldown_minutes, finish_cooldown_cost, max_num_attempts_per_recurrence, reset_attempts_cost, raid_boss_energy_cost, world_locations, display_currency_reward_amount, display_xp_reward_amount, display_loot_reward_amount, act_id, world_icon, map_display_name, defeat_text, purchase_cost, store_description, store_display_name, store_icon, loading_tips, defeat_tips, map_event_text, auto_complete_min_vip_level, max_resets_per_recurrence, enter_min_vip_level, hero_affixes, koh_energy_cost) VALUES
(17001, 'forest_road_hard', 'DUNGEON_FOREST_ROAD_NAME', NULL, 14, 30, '[{"type":"SoftCurrency","amount":600}]', 'DIFFICULTY_HARD', '[]', 5000, 2, '[]', '[{"value":6}]', 5001, '[1,2,3,4]', '[{"hero_id":1,"position":{"x":-6,"y":0,"z":-4.5}},{"hero_id":2,"position":{"x":-6,"y":0,"z":-1.5}},{"hero_id":3,"position":{"x":-6,"y":0,"z":1.5}},{"hero_id":4,"position":{"x":-6,"y":0,"z":4.5}}]', 1, 3, '0', 'levels/forest_road', 'levels/lightmap_none', '{"r":0.6,"g":0.6,"b":0.7,"a":1.0}', 32, '[{"multiplier":1,"type":"HardCurrency","amount":0,"min_vip_level":0}]', '[5001]', '[]', '[]', '[{"value":90}]', 0, 0, NULL, 0, NULL, '[]', '[4001]', '[{"value":600}]', '[{"value":30}]', '[{"value":1}]', 1, 'map_icon_dungeon', '1-1', 'DUNGEON_DEFEAT_TEXT', NULL, NULL, NULL, NULL, '[1]', '[2]', '[]', 1, '[]', 0, '[]', '[]'),
(17002, 'forest_shrine', 'DUNGEON_FOREST_SHRINE_NAME', NULL, 14, 30, '[{"type":"SoftCurrency","amount":150}]', 'DIFFICULTY_NORMAL', '[]', 120, 5, '[]', '[{"value":0}]', 17002, '[1,2,3,4]', '[{"hero_id":1,"position":{"x":-6,"y":0,"z":-4.5}},{"hero_id":2,"position":{"x":-6,"y":0,"z":-1.5}},{"hero_id":3,"position":{"x":-6,"y":0,"z":1.5}},{"hero_id":4,"position":{"x":-6,"y":0,"z":4.5}}]', 1, 3, '0', 'levels/forest_road', 'levels/lightmap_none', '{"r":0.6,"g":0.6,"b":0.7,"a":1.0}', 31, '[{"multiplier":1,"type":"HardCurrency","amount":0,"min_vip_level":0}]', '[]', '[]', '[]', '[{"value":30}]', 0, 60, '{"type":"HardCurrency","amount":10}', 0, NULL, '[]', '[17101]', '[{"value":150}]', '[{"value":30}]', '[{"value":1}]', 1, 'map_icon_dungeon', '1-S', 'DUNGEON_DEFEAT_TEXT', NULL, NULL, NULL, NULL, '[1]', '[2]', '[]', 1, '[]', 0, '[]', '[]'),
(17003, 'watch_tower', 'DUNGEON_WATCH_TOWER_NAME', NULL, 14, 30, '[{"type":"SoftCurrency","amount":150}]', 'DIFFICULTY_NORMAL', '[]', 120, 6, '[]', '[{"value":4}]', 17003, '[1,2,3,4]', '[{"hero_id":1,"position":{"x":-6,"y":0,"z":-4.5}},{"hero_id":2,"position":{"x":-6,"y":0,"z":-1.5}},{"hero_id":3,"position":{"x":-6,"y":0,"z":1.5}},{"hero_id":4,"position":{"x":-6,"y":0,"z":4.5}}]', 1, 3, '0', 'levels/forest_road', 'levels/lightmap_none', '{"r":0.6,"g":0.6,"b":0.7,"a":1.0}', 31, '[{"multiplier":1,"type":"HardCurrency","amount":0,"min_vip_level":0}]', '[]', '[]', '[]', '[{"value":30}]', 0, 0, NULL, 1, '{"type":"HardCurrency","amount":15}', '[]', '[17102]', '[{"value":150}]', '[{"value":30}]', '[{"value":1}]', 1, 'map_icon_dungeon', '1-T', 'DUNGEON_DEFEAT_TEXT', NULL, NULL, NULL, NULL, '[1]', '[2]', '[]', 1, '[{"min_vip_level":0,"amount":1}]', 0, '[]', '[]'),
(17011, 'bandit_pass', 'DUNGEON_BANDIT_PASS_NAME', NULL, 14, 30, '[{"type":"SoftCurrency","amount":150}]', 'DIFFICULTY_NORMAL', '[]', 600, 7, '[]', '[{"value":6}]', 17011, '[1,2,3,4]', '[{"hero_id":1,"position":{"x":-6,"y":0,"z":-4.5}},{"hero_id":2,"position":{"x":-6,"y":0,"z":-1.5}},{"hero_id":3,"position":{"x":-6,"y":0,"z":1.5}},{"hero_id":4,"position":{"x":-6,"y":0,"z":4.5}}]', 2, 3, '0', 'levels/forest_road', 'levels/lightmap_none', '{"r":0.6,"g":0.6,"b":0.7,"a":1.0}', 31, '[{"multiplier":1,"type":"HardCurrency","amount":0,"min_vip_level":0},{"multiplier":2,"type":"HardCurrency","amount":20,"min_vip_level":0}]', '[5004]', '[]', '[]', '[{"value":30}]', 0, 0, NULL, 0, NULL, '[]', '[17103]', '[{"value":150}]', '[{"value":30}]', '[{"value":1}]', 17, 'map_icon_dungeon', '2-1', 'DUNGEON_DEFEAT_TEXT', NULL, NULL, NULL, NULL, '[1]', '[2]', '[]', 1, '[]', 0, '[]', '[]'),
(17051, 'crypt_of_bones', 'DUNGEON_CRYPT_OF_BONES_NAME', 'limited_crypt', 14, 30, '[{"type":"SoftCurrency","amount":150}]', 'DIFFICULTY_NORMAL', '[]', 150, 10, '[]', '[{"value":6}]', 17051, '[1,2,3,4]', '[{"hero_id":1,"position":{"x":-6,"y":0,"z":-4.5}},{"hero_id":2,"position":{"x":-6,"y":0,"z":-1.5}},{"hero_id":3,"position":{"x":-6,"y":0,"z":1.5}},{"hero_id":4,"position":{"x":-6,"y":0,"z":4.5}}]', 1, 3, 1, 'levels/forest_road', 'levels/lightmap_none', '{"r":0.6,"g":0.6,"b":0.7,"a":1.0}', 31, '[{"multiplier":1,"type":"HardCurrency","amount":0,"min_vip_level":0}]', '[]', '[]', '[]', '[{"value":30}]', 0, 0, NULL, 0, NULL, '[]', '[17111]', '[{"value":150}]', '[{"value":30}]', '[{"value":1}]', 0, 'map_icon_dungeon', 'L-1', 'DUNGEON_DEFEAT_TEXT', '{"type":"HardCurrency","amount":30}', NULL, NULL, NULL, '[1]', '[2]', '[]', 1, '[]', 0, '[]', '[]'),
(17053, 'sunken_temple', 'DUNGEON_SUNKEN_TEMPLE_NAME', 'limited_soon', 14, 30, '[{"type":"SoftCurrency","amount":150}]', 'DIFFICULTY_NORMAL', '[]', 150, 12, '[]', '[{"value":6}]', 17053, '[1,2,3,4]', '[{"hero_id":1,"position":{"x":-6,"y":0,"z":-4.5}},{"hero_id":2,"position":{"x":-6,"y":0,"z":-1.5}},{"hero_id":3,"position":{"x":-6,"y":0,"z":1.5}},{"hero_id":4,"position":{"x":-6,"y":0,"z":4.5}}]', 1, 3, 1, 'levels/forest_road', 'levels/lightmap_none', '{"r":0.6,"g":0.6,"b":0.7,"a":1.0}', 31, '[{"multiplier":1,"type":"HardCurrency","amount":0,"min_vip_level":0}]', '[]', '[]', '[]', '[{"value":30}]', 0, 0, NULL, 0, NULL, '[]', '[17113]', '[{"value":150}]', '[{"value":30}]', '[{"value":1}]', 0, 'map_icon_dungeon', 'L-3', 'DUNGEON_DEFEAT_TEXT', NULL, NULL, NULL, NULL, '[1]', '[2]', '[]', 1, '[]', 0, '[]', '[]');

INSERT INTO world_location (id, name, display_name, position) VALUES
(17101, 'act1_shrine', NULL, '{"x":-30,"y":0,"z":20}'),
(17102, 'act1_tower', NULL, '{"x":30,"y":0,"z":-20}'),
(17103, 'act2_node1', NULL, '{"x":0,"y":0,"z":-120}'),
(17111, 'limited_node1', NULL, '{"x":-30,"y":0,"z":0}'),
(17113, 'limited_node3', NULL, '{"x":30,"y":0,"z":0}');

INSERT INTO act (id, name, display_name, dungeon_type, is_active, label_position, pan_bottom_left, pan_top_right, rarity_id) VALUES
(17, 'act2', 'ACT_2_NAME', 0, 1, '{"x":0,"y":0,"z":-100}', '{"x":-60,"y":0,"z":-140}', '{"x":60,"y":0,"z":-60}', 2);

-- One battle each; the hard forest road is held by trolls far stronger than the seeded heroes.
INSERT INTO battle_category (id, name, display_name, dungeon_id, battle_num, battle_group_id, min_spawn_delay_seconds, currency_rewards, loot_category_group_id, raid_boss_difficulty_group_id, description, world_icon) VALUES
(17201, 'forest_road_hard_battle1', NULL, 17001, 1, 17201, 0.5, '[{"type":"SoftCurrency","amount":100}]', 32, 0, NULL, NULL),
(17202, 'forest_shrine_battle1', NULL, 17002, 1, 6111, 0.5, '[{"type":"SoftCurrency","amount":20}]', 31, 0, NULL, NULL),
(17203, 'watch_tower_battle1', NULL, 17003, 1, 6143, 0.5, '[{"type":"SoftCurrency","amount":20}]', 31, 0, NULL, NULL),
(17211, 'bandit_pass_battle1', NULL, 17011, 1, 6122, 0.5, '[{"type":"SoftCurrency","amount":40}]', 31, 0, NULL, NULL),
(17251, 'crypt_of_bones_battle1', NULL, 17051, 1, 6112, 0.5, '[{"type":"SoftCurrency","amount":40}]', 32, 0, NULL, NULL),
(17253, 'sunken_temple_battle1', NULL, 17053, 1, 6112, 0.5, '[{"type":"SoftCurrency","amount":40}]', 32, 0, NULL, NULL);

INSERT INTO battle (id, name, display_name, group_id, monster_category_group_id) VALUES
(17201, 'forest_road_hard_battle1', NULL, 17201, 17401);

INSERT INTO monster (id, name, display_name, affixes, character, texture, skills, display_level, loot_category_group_id, soft_currency_reward, scale, death_sfx, health, track_health, rank) VALUES
(17301, 'troll', 'MONSTER_TROLL_NAME', '[]', 'goblin', 'goblin_chief', '[{"static_skill_id":151,"level":10},{"static_skill_id":153,"level":10}]', 20, '[{"value":32}]', '[{"value":40}]', 1.6, '[432]', 60000, 1, 'Boss');

INSERT INTO monster_category (id, name, display_name, group_id, monster_id) VALUES
(17401, 'group17401_monster17301', NULL, 17401, 17301),
(17402, 'group17401_monster17301', NULL, 17401, 17301),
(17403, 'group17401_monster17301', NULL, 17401, 17301);

-- The store item that opens the crypt (the item's id is its dungeon's).
INSERT INTO item (id, name, display_name, limited_tag, type, display_icon, description, plural_display_name, rarity, skill, hero_class, affixes, base_enhance_xp, duration_hours, vip_mode_duration_hours, max_duration_hours, costs, in_store, loot_category_group_id, upgrade_rank_group_id, dungeon_id, how_to_get, display_order) VALUES
(17051, 'crypt_of_bones_key', 'DUNGEON_CRYPT_OF_BONES_NAME', NULL, 4, 'item_dungeon_key', 'ITEM_DUNGEON_KEY_DESC', 'DUNGEON_CRYPT_OF_BONES_NAME', 3, 0, 0, '[]', 0, 24.0, 0.0, 0.0, '[{"type":"HardCurrency","amount":30}]', 0, 0, 0, 17051, '[]', 20);

-- limited_crypt runs until 2100; limited_soon opens for one second a day, so it is always to come.
INSERT INTO event (id, name, display_name, tag, start_time, end_time, recurrence_seconds) VALUES
(17001, 'limited_crypt', NULL, 'limited_crypt', 1700000000, 4102444800, 0),
(17002, 'limited_soon', NULL, 'limited_soon', 1700000000, 1700000001, 86400);

INSERT INTO localization (id, name, display_name, "key", value) VALUES
(17001, 'act_2_name', NULL, 'ACT_2_NAME', 'Act 2: The Bandit Hills'),
(17002, 'difficulty_hard', NULL, 'DIFFICULTY_HARD', 'Hard'),
(17003, 'dungeon_forest_shrine_name', NULL, 'DUNGEON_FOREST_SHRINE_NAME', '{0} Forest Shrine'),
(17004, 'dungeon_watch_tower_name', NULL, 'DUNGEON_WATCH_TOWER_NAME', '{0} Watch Tower'),
(17005, 'dungeon_bandit_pass_name', NULL, 'DUNGEON_BANDIT_PASS_NAME', '{0} Bandit Pass'),
(17006, 'dungeon_crypt_of_bones_name', NULL, 'DUNGEON_CRYPT_OF_BONES_NAME', 'Crypt of Bones'),
(17007, 'dungeon_guild_vault_name', NULL, 'DUNGEON_GUILD_VAULT_NAME', 'Guild Vault'),
(17008, 'dungeon_sunken_temple_name', NULL, 'DUNGEON_SUNKEN_TEMPLE_NAME', 'Sunken Temple'),
(17009, 'monster_troll_name', NULL, 'MONSTER_TROLL_NAME', 'Troll'),
(17010, 'item_dungeon_key_desc', NULL, 'ITEM_DUNGEON_KEY_DESC', 'Opens a limited dungeon for a day.'),
(17011, 'add_attempts_msg', NULL, 'ADD_ATTEMPTS_MSG', 'Buy {0} more attempts? Resets left today: {1}.');

-- The gems the server takes to continue a lost dungeon (dungeon/continue).
INSERT INTO game_prop (id, name, display_name, value) VALUES
(17001, 'dungeon_continue_cost', NULL, '20');

-- The limited map's intro, an error popup by its code.
INSERT INTO error_string (id, name, display_name, code, title_text, body_text, button_text, button_function, button_function_target, dismissable, icon) VALUES
(17001, 'world_map_limited_intro', 'LIMITED_INTRO_TITLE', 'WORLD_MAP_LIMITED_INTRO', 'LIMITED_INTRO_TITLE', 'LIMITED_INTRO_BODY', 'OK_BUTTON', 'None', 0, 1, NULL);

-- A dungeon whose level could not be loaded before the fight, an error popup by its code.
INSERT INTO error_string (id, name, display_name, code, title_text, body_text, button_text, button_function, button_function_target, dismissable, icon) VALUES
(17002, 'dungeon_preload_fail', 'ERROR_GENERIC_TITLE', 'DUNGEON_PRELOAD_FAIL', 'ERROR_GENERIC_TITLE', 'ERROR_DUNGEON_PRELOAD_FAIL_BODY', 'OK_BUTTON', 'None', 0, 1, NULL);


