-- Raid boss (guild) and personal boss: one dungeon each (type 2 raid boss, type 5 personal boss),
-- open while their weekly event runs, each a single battle whose boss keeps the damage dealt
-- across attempts (track_health), one difficulty each, and the map spots of their nodes.

INSERT INTO event (id, name, display_name, tag, start_time, end_time, recurrence_seconds) VALUES
(19001, 'boss_week', NULL, 'boss_week', 1700000000, 1700604800, 604800);

INSERT INTO dungeon (id, name, display_name, limited_tag, arena_height, arena_width, currency_rewards, event_text, difficulty_power, display_order, enemy_hero_starting_positions, energy_cost, group_id, heroes, hero_starting_positions, num_battles, num_player_heroes, type, level_prefab_name, level_lightmap_name, level_ambient_color, loot_category_group_id, loot_multiplier_cost, requirement_list, spirit_cost, stamina_cost, player_xp_reward, max_num_attempts_per_recurrence, reset_attempts_cost, raid_boss_energy_cost, world_locations, act_id, world_icon, loading_tips, defeat_tips, max_resets_per_recurrence, hero_affixes, koh_energy_cost, always_show_auto_battle) VALUES
(19001, 'ogre_lair', 'DUNGEON_OGRE_LAIR_NAME', 'boss_week', 14, 30, '[]', '[{"value":"BOSS_OGRE_EVENT_TEXT"}]', 150, 1, '[]', '[]', 19001, '[1,2,3,4]', '[{"hero_id":1,"position":{"x":-6,"y":0,"z":-4.5}},{"hero_id":2,"position":{"x":-6,"y":0,"z":-1.5}},{"hero_id":3,"position":{"x":-6,"y":0,"z":1.5}},{"hero_id":4,"position":{"x":-6,"y":0,"z":4.5}}]', 1, 3, '5', 'levels/goblin_camp', 'levels/lightmap_none', '{"r":0.6,"g":0.6,"b":0.7,"a":1.0}', 31, '[]', '[]', '[]', '[]', '[]', 1, '{"type":"HardCurrency","amount":25}', '[]', '[19101]', 0, 'map_icon_boss', '[1]', '[2]', '[{"min_vip_level":0,"amount":1}]', '[]', '[]', 1),
(19002, 'troll_king_raid', 'DUNGEON_TROLL_KING_NAME', 'boss_week', 14, 30, '[]', '[{"value":"BOSS_TROLL_EVENT_TEXT"}]', 150, 1, '[]', '[]', 19002, '[1,2,3,4]', '[{"hero_id":1,"position":{"x":-6,"y":0,"z":-4.5}},{"hero_id":2,"position":{"x":-6,"y":0,"z":-1.5}},{"hero_id":3,"position":{"x":-6,"y":0,"z":1.5}},{"hero_id":4,"position":{"x":-6,"y":0,"z":4.5}}]', 1, 3, '2', 'levels/goblin_camp', 'levels/lightmap_none', '{"r":0.6,"g":0.6,"b":0.7,"a":1.0}', 31, '[]', '[]', '[]', '[]', '[]', 0, NULL, '[{"value":1}]', '[19102]', 0, 'map_icon_boss', '[1]', '[2]', '[]', '[]', '[]', 1);

INSERT INTO battle_category (id, name, display_name, dungeon_id, battle_num, battle_group_id, min_spawn_delay_seconds, currency_rewards, loot_category_group_id, raid_boss_difficulty_group_id, description, world_icon) VALUES
(19011, 'ogre_lair_battle1', 'BOSS_OGRE_NAME', 19001, 1, 19011, 0.5, '[{"type":"SoftCurrency","amount":300}]', 31, 191, 'BOSS_OGRE_DESC', 'map_icon_boss'),
(19021, 'troll_king_battle1', 'BOSS_TROLL_NAME', 19002, 1, 19021, 0.5, '[{"type":"SoftCurrency","amount":500}]', 31, 192, 'BOSS_TROLL_DESC', 'map_icon_boss');

INSERT INTO battle (id, name, display_name, group_id, monster_category_group_id) VALUES
(19011, 'ogre_lair_battle1', NULL, 19011, 191),
(19021, 'troll_king_battle1', NULL, 19021, 192);

INSERT INTO monster (id, name, display_name, affixes, character, texture, skills, display_level, loot_category_group_id, soft_currency_reward, scale, death_sfx, health, track_health, rank) VALUES
(19001, 'ogre', 'BOSS_OGRE_NAME', '[]', 'goblin', 'goblin_chief', '[{"static_skill_id":151,"level":3}]', 8, '[]', '[{"value":0}]', 1.6, '[432]', 6000, 1, 'Boss'),
(19002, 'troll_king', 'BOSS_TROLL_NAME', '[]', 'goblin', 'goblin_chief', '[{"static_skill_id":151,"level":3}]', 10, '[]', '[{"value":0}]', 1.8, '[432]', 20000, 1, 'Boss');

INSERT INTO monster_category (id, name, display_name, group_id, monster_id) VALUES
(19101, 'group191_monster19001', NULL, 191, 19001),
(19201, 'group192_monster19002', NULL, 192, 19002);

INSERT INTO raid_boss_difficulty (id, name, display_name, group_id, difficulty_power, damage_cap, duration_seconds, display_damage_multiplier, hero_affixes, tracked_monster_affixes, untracked_monster_affixes) VALUES
(19101, 'ogre_normal', 'DIFFICULTY_NORMAL', 191, 150, 5000, 20, '1x', '[]', '[]', '[]'),
(19201, 'troll_normal', 'DIFFICULTY_NORMAL', 192, 150, 5000, 20, '1x', '[]', '[]', '[]');

INSERT INTO world_location (id, name, display_name, position) VALUES
(19101, 'ogre_lair_node', NULL, '{"x":0,"y":0,"z":0}'),
(19102, 'troll_king_node', NULL, '{"x":0,"y":0,"z":0}');

INSERT INTO error_string (id, name, display_name, code, title_text, body_text, button_text, button_function, button_function_target, dismissable, icon) VALUES
(1901, 'world_map_raidboss_intro', 'TOWN_RAIDBOSS', 'WORLD_MAP_RAIDBOSS_INTRO', 'TOWN_RAIDBOSS', 'WORLD_MAP_RAIDBOSS_INTRO', 'OK_BUTTON', 'None', 0, 1, NULL);
