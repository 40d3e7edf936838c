-- Harvester (mines), PvP arena and castle (KOH) rows: the mines and the dungeons their fights are
-- fought in, with the world locations the mines and castles stand on.

INSERT INTO harvester (id, name, display_name, harvest_duration_hours, rarity, currency_rewards, loot_category_group_id, min_stealable_percent, claim_sfx, claim_vfx) VALUES
(1, 'gold_mine', 'HARVESTER_GOLD_MINE_NAME', 8.0, 1, '[{"type":"SoftCurrency","amount":800}]', 0, 0.1, '[]', '[]'),
(2, 'gem_mine', 'HARVESTER_GEM_MINE_NAME', 12.0, 3, '[{"type":"HardCurrency","amount":20}]', 0, 0.1, '[]', '[]');

INSERT INTO world_location (id, name, display_name, position) VALUES
(200101, 'mine1', NULL, '{"x":-40,"y":0,"z":-20}'),
(200102, 'mine2', NULL, '{"x":-20,"y":0,"z":10}'),
(200103, 'mine3', NULL, '{"x":0,"y":0,"z":-15}'),
(200104, 'mine4', NULL, '{"x":20,"y":0,"z":20}'),
(200105, 'mine5', NULL, '{"x":40,"y":0,"z":-10}'),
(200106, 'mine6', NULL, '{"x":10,"y":0,"z":30}');

-- The fights' dungeons (the arena's is of the type that leads back to the fight screen) take the first story dungeon's arena, level and starting positions; the
-- defending heroes stand on the other side.
CREATE TEMP TABLE pvp_dungeon AS SELECT * FROM dungeon WHERE id = 5001;
UPDATE pvp_dungeon SET enemy_hero_starting_positions = '[{"hero_id":1,"position":{"x":6,"y":0,"z":-4.5}},{"hero_id":2,"position":{"x":6,"y":0,"z":-1.5}},{"hero_id":3,"position":{"x":6,"y":0,"z":1.5}},{"hero_id":4,"position":{"x":6,"y":0,"z":4.5}}]',
	energy_cost = '[]', currency_rewards = '[]', player_xp_reward = '[]', requirement_list = '[]', world_locations = '[]', loot_category_group_id = 0, num_battles = 1, act_id = 0, always_show_auto_battle = 1;
UPDATE pvp_dungeon SET id = 200001, name = 'mine_raid', display_name = 'DUNGEON_MINE_RAID_NAME', type = 3, group_id = 200001, max_num_attempts_per_recurrence = 3,
	reset_attempts_cost = '{"type":"HardCurrency","amount":10}', max_resets_per_recurrence = '[{"amount":1,"min_vip_level":0},{"amount":3,"min_vip_level":1}]', world_locations = '[200101,200102,200103,200104,200105,200106]';
INSERT INTO dungeon SELECT * FROM pvp_dungeon;
UPDATE pvp_dungeon SET id = 200002, name = 'arena', display_name = 'DUNGEON_ARENA_NAME', type = 9, group_id = 200002, max_num_attempts_per_recurrence = 0, reset_attempts_cost = NULL, world_locations = '[]';
INSERT INTO dungeon SELECT * FROM pvp_dungeon;
UPDATE pvp_dungeon SET id = 200003, name = 'mine_revenge', display_name = 'DUNGEON_MINE_REVENGE_NAME', type = 6, group_id = 200003;
INSERT INTO dungeon SELECT * FROM pvp_dungeon;
UPDATE pvp_dungeon SET id = 200004, name = 'castle_siege', display_name = 'DUNGEON_CASTLE_SIEGE_NAME', type = 7, group_id = 200004;
INSERT INTO dungeon SELECT * FROM pvp_dungeon;
DROP TABLE pvp_dungeon;
-- The mine raids' attempts reset each midnight (UTC): the start of the event the attempts' timers count down to.
INSERT INTO event (id, name, display_name, tag, start_time, end_time, recurrence_seconds) VALUES
(20002, 'harvest_dungeons', NULL, 'Harvest Dungeons', 1735689600, 1735689601, 86400);

-- The best league has the lowest rank (a change to a lower rank is a promotion).
UPDATE pvp_league SET rank = 4 - rank;

INSERT INTO error_string (id, name, display_name, code, title_text, body_text, button_text, button_function, button_function_target, dismissable, icon) VALUES
(20001, 'world_map_harvester_intro', 'WORLD_MAP_HARVESTER_INTRO_TITLE', 'WORLD_MAP_HARVESTER_INTRO', 'WORLD_MAP_HARVESTER_INTRO_TITLE', 'WORLD_MAP_HARVESTER_INTRO_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(20002, 'world_map_castle_intro', 'WORLD_MAP_CASTLE_INTRO_TITLE', 'WORLD_MAP_CASTLE_INTRO', 'WORLD_MAP_CASTLE_INTRO_TITLE', 'WORLD_MAP_CASTLE_INTRO_BODY', 'OK_BUTTON', 'None', 0, 1, NULL);

-- The levels up to the castles' minimum level.
INSERT INTO player_level (id, name, display_name, level, max_energy, max_stamina, max_spirit, harvester_refresh_cost, harvester_battle_list_refresh_cost) VALUES
(11, 'level11', NULL, 11, 52, 10, 5, '{"type":"HardCurrency","amount":10}', '{"type":"HardCurrency","amount":5}'),
(12, 'level12', NULL, 12, 54, 10, 5, '{"type":"HardCurrency","amount":10}', '{"type":"HardCurrency","amount":5}');

-- The castles (KOH): one season that runs while its event does, the castle map's act, its castles
-- and where they stand, and the bonus of holding several.
INSERT INTO event (id, name, display_name, tag, start_time, end_time, recurrence_seconds) VALUES
(20001, 'koh_season', NULL, 'koh_season', 1764547200, 2082758400, 0);
INSERT INTO koh (id, name, display_name, limited_tag, type, battle_duration_seconds) VALUES
(1, 'realm', 'KOH_REALM_NAME', 'koh_season', 'Castle', 180);
INSERT INTO act (id, name, display_name, dungeon_type, is_active, label_position, pan_bottom_left, pan_top_right, rarity_id) VALUES
(20001, 'castle_act1', 'CASTLE_ACT_1_NAME', 7, 1, '{"x":0,"y":0,"z":20}', '{"x":-60,"y":0,"z":-40}', '{"x":60,"y":0,"z":40}', 2);
INSERT INTO world_location (id, name, display_name, position) VALUES
(200201, 'castle1', NULL, '{"x":-30,"y":0,"z":-10}'),
(200202, 'castle2', NULL, '{"x":0,"y":0,"z":15}'),
(200203, 'castle3', NULL, '{"x":30,"y":0,"z":-5}');
INSERT INTO koh_castle (id, name, display_name, act_id, world_locations, cluster_id, cluster_bonus, currency_rewards_per_minute, world_icon) VALUES
(1, 'north_keep', 'CASTLE_NORTH_KEEP_NAME', 20001, '[200201]', 1, 0.1, '[{"type":"SoftCurrency","amount":10}]', 'castle'),
(2, 'river_hold', 'CASTLE_RIVER_HOLD_NAME', 20001, '[200202]', 1, 0.1, '[{"type":"SoftCurrency","amount":10}]', 'castle'),
(3, 'stone_tower', 'CASTLE_STONE_TOWER_NAME', 20001, '[200203]', 2, 0.1, '[{"type":"SoftCurrency","amount":20}]', 'castle');
INSERT INTO koh_affix (id, name, display_name, min_num_owned_castles, defender_power_scalar, defender_affixes) VALUES
(1, 'fortified', NULL, 2, 1.1, '[]');
-- The castle siege belongs to the castle act (an act with no open dungeon stays locked).
UPDATE dungeon SET koh_energy_cost = '[{"value":1}]', act_id = 20001 WHERE id = 200004;

INSERT INTO error_string (id, name, display_name, code, title_text, body_text, button_text, button_function, button_function_target, dismissable, icon) VALUES
(20003, 'opponent_has_no_active_castles', 'ERROR_GENERIC_TITLE', 'OPPONENT_HAS_NO_ACTIVE_CASTLES', 'ERROR_GENERIC_TITLE', 'ERROR_OPPONENT_NO_CASTLES_BODY', 'OK_BUTTON', 'None', 0, 1, NULL);
INSERT INTO error_string (id, name, display_name, code, title_text, body_text, button_text, button_function, button_function_target, dismissable, icon) VALUES
(20004, 'world_map_castle_guild_intro', 'WORLD_MAP_CASTLE_GUILD_INTRO_TITLE', 'WORLD_MAP_CASTLE_GUILD_INTRO', 'WORLD_MAP_CASTLE_GUILD_INTRO_TITLE', 'WORLD_MAP_CASTLE_GUILD_INTRO_BODY', 'OK_BUTTON', 'None', 0, 1, NULL);
