-- Static game data: the schema and a small, consistent set of rows (plain text; the SQLite file
-- the game opens is built from it). Each table is read by HolSqliteDataProvider into the row
-- class named beside it; a column fills the property of the same name. Enum columns hold the
-- enum member name, except dungeon.type, act.dungeon_type and item.type, which hold the number of
-- DungeonType (0 Normal) and ItemType (0 Material, 2 Loot); JSON columns hold the JSON the row
-- property reads (snake_case keys; an event field is [{"tag": event tag or absent, "value": v}]).
-- Display names, titles and descriptions are localization keys (table localization).
BEGIN TRANSACTION;

-- affix (StaticAffix)
CREATE TABLE affix (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, description TEXT, description_formulae TEXT, min_level INTEGER, max_level INTEGER, min_level_stat_value REAL, max_level_stat_value REAL, hide_in_ui INTEGER, effects TEXT, visual_fx_list TEXT, sound_fx_list TEXT, duration_seconds REAL);
INSERT INTO affix (id, name, display_name, description, description_formulae, min_level, max_level, min_level_stat_value, max_level_stat_value, hide_in_ui, effects, visual_fx_list, sound_fx_list, duration_seconds) VALUES
(251, 'stun', 'AFFIX_STUN_NAME', 'AFFIX_STUN_DESC', '["stat_value"]', 1, 10, 1.0, 1.0, 0, '[]', '[308]', '[]', 2.0),
(252, 'shield', 'AFFIX_SHIELD_NAME', 'AFFIX_SHIELD_DESC', '["stat_value"]', 1, 10, 60.0, 300.0, 0, '[]', '[306]', '[]', 6.0),
(253, 'burn', 'AFFIX_BURN_NAME', 'AFFIX_BURN_DESC', '["stat_value"]', 1, 10, 8.0, 40.0, 0, '[]', '[305]', '[]', 4.0);

-- battle (StaticBattle)
CREATE TABLE battle (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, group_id INTEGER, monster_category_group_id INTEGER);
INSERT INTO battle (id, name, display_name, group_id, monster_category_group_id) VALUES
(6011, 'forest_road_battle1', NULL, 6111, 71),
(6012, 'forest_road_battle2', NULL, 6112, 72),
(6021, 'goblin_camp_battle1', NULL, 6121, 72),
(6022, 'goblin_camp_battle2', NULL, 6122, 73),
(6031, 'wolf_den_battle1', NULL, 6131, 73),
(6032, 'wolf_den_battle2', NULL, 6132, 74),
(6033, 'wolf_den_battle3', NULL, 6133, 74),
(6041, 'chieftains_hall_battle1', NULL, 6141, 72),
(6042, 'chieftains_hall_battle2', NULL, 6142, 74),
(6043, 'chieftains_hall_battle3', NULL, 6143, 75);

-- battle_category (StaticBattleCategory)
CREATE TABLE battle_category (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, dungeon_id INTEGER, battle_num INTEGER, battle_group_id INTEGER, min_spawn_delay_seconds REAL, currency_rewards TEXT, loot_category_group_id INTEGER, raid_boss_difficulty_group_id INTEGER, description TEXT, world_icon TEXT);
INSERT INTO battle_category (id, name, display_name, dungeon_id, battle_num, battle_group_id, min_spawn_delay_seconds, currency_rewards, loot_category_group_id, raid_boss_difficulty_group_id, description, world_icon) VALUES
(6111, 'forest_road_battle1', NULL, 5001, 1, 6111, 0.5, '[{"type":"SoftCurrency","amount":20}]', 31, 0, NULL, NULL),
(6112, 'forest_road_battle2', NULL, 5001, 2, 6112, 0.5, '[{"type":"SoftCurrency","amount":40}]', 31, 0, NULL, NULL),
(6121, 'goblin_camp_battle1', NULL, 5002, 1, 6121, 0.5, '[{"type":"SoftCurrency","amount":20}]', 31, 0, NULL, NULL),
(6122, 'goblin_camp_battle2', NULL, 5002, 2, 6122, 0.5, '[{"type":"SoftCurrency","amount":40}]', 31, 0, NULL, NULL),
(6131, 'wolf_den_battle1', NULL, 5003, 1, 6131, 0.5, '[{"type":"SoftCurrency","amount":20}]', 31, 0, NULL, NULL),
(6132, 'wolf_den_battle2', NULL, 5003, 2, 6132, 0.5, '[{"type":"SoftCurrency","amount":40}]', 31, 0, NULL, NULL),
(6133, 'wolf_den_battle3', NULL, 5003, 3, 6133, 0.5, '[{"type":"SoftCurrency","amount":60}]', 31, 0, NULL, NULL),
(6141, 'chieftains_hall_battle1', NULL, 5004, 1, 6141, 0.5, '[{"type":"SoftCurrency","amount":20}]', 31, 0, NULL, NULL),
(6142, 'chieftains_hall_battle2', NULL, 5004, 2, 6142, 0.5, '[{"type":"SoftCurrency","amount":40}]', 31, 0, NULL, NULL),
(6143, 'chieftains_hall_battle3', NULL, 5004, 3, 6143, 0.5, '[{"type":"SoftCurrency","amount":60}]', 33, 0, NULL, NULL);

-- dungeon (StaticDungeon)
CREATE TABLE dungeon (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, limited_tag TEXT, arena_height INTEGER, arena_width INTEGER, currency_rewards TEXT, difficulty_display_name TEXT, event_text TEXT, difficulty_power INTEGER, display_order INTEGER, enemy_hero_starting_positions TEXT, energy_cost TEXT, group_id INTEGER, heroes TEXT, hero_starting_positions TEXT, num_battles INTEGER, num_player_heroes INTEGER, type TEXT, level_prefab_name TEXT, level_lightmap_name TEXT, level_ambient_color TEXT, loot_category_group_id INTEGER, loot_multiplier_cost TEXT, requirement_list TEXT, spirit_cost TEXT, stamina_cost TEXT, player_xp_reward TEXT, always_show_auto_battle INTEGER, cooldown_minutes INTEGER, finish_cooldown_cost TEXT, max_num_attempts_per_recurrence INTEGER, reset_attempts_cost TEXT, raid_boss_energy_cost TEXT, world_locations TEXT, display_currency_reward_amount TEXT, display_xp_reward_amount TEXT, display_loot_reward_amount TEXT, act_id INTEGER, world_icon TEXT, map_display_name TEXT, defeat_text TEXT, purchase_cost TEXT, store_description TEXT, store_display_name TEXT, store_icon TEXT, loading_tips TEXT, defeat_tips TEXT, map_event_text TEXT, auto_complete_min_vip_level INTEGER, max_resets_per_recurrence TEXT, enter_min_vip_level INTEGER, hero_affixes TEXT, koh_energy_cost TEXT);
INSERT INTO dungeon (id, name, display_name, limited_tag, arena_height, arena_width, currency_rewards, difficulty_display_name, event_text, difficulty_power, display_order, enemy_hero_starting_positions, energy_cost, group_id, heroes, hero_starting_positions, num_battles, num_player_heroes, type, level_prefab_name, level_lightmap_name, level_ambient_color, loot_category_group_id, loot_multiplier_cost, requirement_list, spirit_cost, stamina_cost, player_xp_reward, always_show_auto_battle, cooldown_minutes, finish_cooldown_cost, max_num_attempts_per_recurrence, reset_attempts_cost, raid_boss_energy_cost, world_locations, display_currency_reward_amount, display_xp_reward_amount, display_loot_reward_amount, act_id, world_icon, map_display_name, defeat_text, purchase_cost, store_description, store_display_name, store_icon, loading_tips, defeat_tips, map_event_text, auto_complete_min_vip_level, max_resets_per_recurrence, enter_min_vip_level, hero_affixes, koh_energy_cost) VALUES
(5001, 'forest_road', 'DUNGEON_FOREST_ROAD_NAME', NULL, 14, 30, '[{"type":"SoftCurrency","amount":150}]', 'DIFFICULTY_NORMAL', '[]', 100, 1, '[]', '[{"value":6}]', 5001, '[1,2,3,4]', '[{"hero_id":1,"position":{"x":-6,"y":0,"z":-4.5}},{"hero_id":2,"position":{"x":-6,"y":0,"z":-1.5}},{"hero_id":3,"position":{"x":-6,"y":0,"z":1.5}},{"hero_id":4,"position":{"x":-6,"y":0,"z":4.5}}]', 2, 3, 0, 'levels/forest_road', 'levels/lightmap_none', '{"r":0.6,"g":0.6,"b":0.7,"a":1.0}', 31, '[{"multiplier":1,"type":"HardCurrency","amount":0,"min_vip_level":0},{"multiplier":2,"type":"HardCurrency","amount":20,"min_vip_level":0}]', NULL, '[]', '[]', '[{"value":30}]', 0, 0, NULL, 0, NULL, '[]', '[4001]', '[{"value":150}]', '[{"value":30}]', '[{"value":1}]', 1, 'map_icon_dungeon', '1-1', 'DUNGEON_DEFEAT_TEXT', NULL, NULL, NULL, NULL, '[1]', '[2]', '[]', 1, '[]', 0, '[]', '[]'),
(5002, 'goblin_camp', 'DUNGEON_GOBLIN_CAMP_NAME', NULL, 14, 30, '[{"type":"SoftCurrency","amount":200}]', 'DIFFICULTY_NORMAL', '[]', 180, 2, '[]', '[{"value":6}]', 5002, '[1,2,3,4]', '[{"hero_id":1,"position":{"x":-6,"y":0,"z":-4.5}},{"hero_id":2,"position":{"x":-6,"y":0,"z":-1.5}},{"hero_id":3,"position":{"x":-6,"y":0,"z":1.5}},{"hero_id":4,"position":{"x":-6,"y":0,"z":4.5}}]', 2, 3, 0, 'levels/goblin_camp', 'levels/lightmap_none', '{"r":0.6,"g":0.6,"b":0.7,"a":1.0}', 31, '[{"multiplier":1,"type":"HardCurrency","amount":0,"min_vip_level":0},{"multiplier":2,"type":"HardCurrency","amount":20,"min_vip_level":0}]', '[5001]', '[]', '[]', '[{"value":40}]', 0, 0, NULL, 0, NULL, '[]', '[4002]', '[{"value":200}]', '[{"value":40}]', '[{"value":1}]', 1, 'map_icon_dungeon', '1-2', 'DUNGEON_DEFEAT_TEXT', NULL, NULL, NULL, NULL, '[1]', '[2]', '[]', 1, '[]', 0, '[]', '[]'),
(5003, 'wolf_den', 'DUNGEON_WOLF_DEN_NAME', NULL, 14, 30, '[{"type":"SoftCurrency","amount":260}]', 'DIFFICULTY_NORMAL', '[]', 260, 3, '[]', '[{"value":8}]', 5003, '[1,2,3,4]', '[{"hero_id":1,"position":{"x":-6,"y":0,"z":-4.5}},{"hero_id":2,"position":{"x":-6,"y":0,"z":-1.5}},{"hero_id":3,"position":{"x":-6,"y":0,"z":1.5}},{"hero_id":4,"position":{"x":-6,"y":0,"z":4.5}}]', 3, 3, 0, 'levels/wolf_den', 'levels/lightmap_none', '{"r":0.6,"g":0.6,"b":0.7,"a":1.0}', 31, '[{"multiplier":1,"type":"HardCurrency","amount":0,"min_vip_level":0},{"multiplier":2,"type":"HardCurrency","amount":20,"min_vip_level":0}]', '[5002]', '[]', '[]', '[{"value":55}]', 0, 0, NULL, 0, NULL, '[]', '[4003]', '[{"value":260}]', '[{"value":55}]', '[{"value":1}]', 1, 'map_icon_dungeon', '1-3', 'DUNGEON_DEFEAT_TEXT', NULL, NULL, NULL, NULL, '[1]', '[2]', '[]', 1, '[]', 0, '[]', '[]'),
(5004, 'chieftains_hall', 'DUNGEON_CHIEFTAINS_HALL_NAME', NULL, 14, 30, '[{"type":"SoftCurrency","amount":400}]', 'DIFFICULTY_NORMAL', '[]', 400, 4, '[]', '[{"value":10}]', 5004, '[1,2,3,4]', '[{"hero_id":1,"position":{"x":-6,"y":0,"z":-4.5}},{"hero_id":2,"position":{"x":-6,"y":0,"z":-1.5}},{"hero_id":3,"position":{"x":-6,"y":0,"z":1.5}},{"hero_id":4,"position":{"x":-6,"y":0,"z":4.5}}]', 3, 3, 0, 'levels/chieftains_hall', 'levels/lightmap_none', '{"r":0.6,"g":0.6,"b":0.7,"a":1.0}', 33, '[{"multiplier":1,"type":"HardCurrency","amount":0,"min_vip_level":0},{"multiplier":2,"type":"HardCurrency","amount":20,"min_vip_level":0}]', '[5003]', '[]', '[]', '[{"value":80}]', 0, 0, NULL, 0, NULL, '[]', '[4004]', '[{"value":400}]', '[{"value":80}]', '[{"value":1}]', 1, 'map_icon_dungeon', '1-4', 'DUNGEON_DEFEAT_TEXT', NULL, NULL, NULL, NULL, '[1]', '[2]', '[]', 1, '[]', 0, '[]', '[]');

-- effect (StaticEffect)
CREATE TABLE effect (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, effects TEXT, critical_hit_effects TEXT, affixes TEXT, summon_monsters TEXT, radius_yards REAL, projectile_reversed INTEGER, show_miss_floaty_text INTEGER, show_resist_floaty_text INTEGER, show_critical_floaty_text INTEGER, visual_fx_list TEXT, impact_visual_fx_list TEXT, projectile_visual_fx_list TEXT, sound_fx_list TEXT, impact_sound_fx_list TEXT, resist_miss_sound_fx_list TEXT);
INSERT INTO effect (id, name, display_name, effects, critical_hit_effects, affixes, summon_monsters, radius_yards, projectile_reversed, show_miss_floaty_text, show_resist_floaty_text, show_critical_floaty_text, visual_fx_list, impact_visual_fx_list, projectile_visual_fx_list, sound_fx_list, impact_sound_fx_list, resist_miss_sound_fx_list) VALUES
(201, 'melee_hit', NULL, '[]', '[]', '[]', '[]', 0.0, 0, 1, 0, 1, '[301]', '[307]', '[]', '[]', '[428]', '[]'),
(202, 'arrow_hit', NULL, '[]', '[]', '[]', '[]', 0.0, 0, 1, 0, 1, '[]', '[307]', '[302]', '[429]', '[]', '[]'),
(203, 'heal', NULL, '[]', '[]', '[]', '[]', 0.0, 0, 0, 0, 0, '[]', '[303]', '[]', '[]', '[430]', '[]'),
(204, 'fireball', NULL, '[]', '[]', '[]', '[]', 3.0, 0, 1, 0, 1, '[]', '[305]', '[304]', '[431]', '[]', '[]'),
(205, 'stun', NULL, '[]', '[]', '[251]', '[]', 0.0, 0, 1, 1, 1, '[]', '[308]', '[]', '[]', '[]', '[]'),
(206, 'shield', NULL, '[]', '[]', '[252]', '[]', 0.0, 0, 0, 1, 0, '[]', '[306]', '[]', '[]', '[]', '[]'),
(207, 'burn', NULL, '[]', '[]', '[253]', '[]', 0.0, 0, 1, 1, 1, '[]', '[305]', '[]', '[]', '[]', '[]'),
(208, 'magic_bolt', NULL, '[]', '[]', '[]', '[]', 0.0, 0, 1, 0, 1, '[]', '[307]', '[304]', '[431]', '[]', '[]');

-- enhance_match_bonus (StaticEnhanceMatchBonus)
CREATE TABLE enhance_match_bonus (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, multiplier REAL);
INSERT INTO enhance_match_bonus (id, name, display_name, multiplier) VALUES
(1, 'same_hero', 'ENHANCE_MATCH_SAME_HERO', 1.5);

-- equipment (StaticEquipment)
CREATE TABLE equipment (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, hero_class INTEGER, slot INTEGER, rarity INTEGER, icon TEXT, crate_icon TEXT, plural_display_name TEXT, salvage_stat_boost REAL, skills TEXT, xp_curve INTEGER, attack_stat REAL, health_stat REAL, healing_stat REAL, skill_power INTEGER, max_level INTEGER, evo_level INTEGER, max_stat_boost REAL, evolve_equipment_id INTEGER, evolve_required_items TEXT, cost TEXT, dont_show_equip_new_ui INTEGER, visual_fx_list TEXT, model_key TEXT, texture_key TEXT);
INSERT INTO equipment (id, name, display_name, hero_class, slot, rarity, icon, crate_icon, plural_display_name, salvage_stat_boost, skills, xp_curve, attack_stat, health_stat, healing_stat, skill_power, max_level, evo_level, max_stat_boost, evolve_equipment_id, evolve_required_items, cost, dont_show_equip_new_ui, visual_fx_list, model_key, texture_key) VALUES
(1011, 'knight_sword_1', 'EQUIP_KNIGHT_SWORD_1', 1, 1, 1, 'equip_knight_sword_1', 'crate_common', 'EQUIP_KNIGHT_SWORD_1_PLURAL', 0.05, '[{"static_skill_id":101,"level":1},{"static_skill_id":102,"level":1}]', 1, 18.0, 40.0, 0.0, 10, 10, 1, 0.5, 1111, '[{"item_id":2001,"quantity":5},{"item_id":2002,"quantity":1}]', '{"evolve":500}', 0, '[]', NULL, NULL),
(1111, 'knight_sword_2', 'EQUIP_KNIGHT_SWORD_2', 1, 1, 2, 'equip_knight_sword_2', 'crate_uncommon', 'EQUIP_KNIGHT_SWORD_2_PLURAL', 0.05, '[{"static_skill_id":101,"level":2},{"static_skill_id":102,"level":2}]', 1, 36.0, 80.0, 0.0, 20, 10, 2, 0.5, 0, '[]', NULL, 0, '[]', NULL, NULL),
(1012, 'knight_plate_1', 'EQUIP_KNIGHT_PLATE_1', 1, 2, 1, 'equip_knight_plate_1', 'crate_common', 'EQUIP_KNIGHT_PLATE_1_PLURAL', 0.05, '[{"static_skill_id":103,"level":1}]', 1, 0.0, 220.0, 0.0, 10, 10, 1, 0.5, 1112, '[{"item_id":2001,"quantity":5},{"item_id":2002,"quantity":1}]', '{"evolve":500}', 0, '[]', NULL, NULL),
(1112, 'knight_plate_2', 'EQUIP_KNIGHT_PLATE_2', 1, 2, 2, 'equip_knight_plate_2', 'crate_uncommon', 'EQUIP_KNIGHT_PLATE_2_PLURAL', 0.05, '[{"static_skill_id":103,"level":2}]', 1, 0.0, 440.0, 0.0, 20, 10, 2, 0.5, 0, '[]', NULL, 0, '[]', NULL, NULL),
(1013, 'knight_helm_1', 'EQUIP_KNIGHT_HELM_1', 1, 3, 1, 'equip_knight_helm_1', 'crate_common', 'EQUIP_KNIGHT_HELM_1_PLURAL', 0.05, '[{"static_skill_id":104,"level":1}]', 1, 6.0, 120.0, 0.0, 10, 10, 1, 0.5, 1113, '[{"item_id":2001,"quantity":5},{"item_id":2002,"quantity":1}]', '{"evolve":500}', 0, '[]', NULL, NULL),
(1113, 'knight_helm_2', 'EQUIP_KNIGHT_HELM_2', 1, 3, 2, 'equip_knight_helm_2', 'crate_uncommon', 'EQUIP_KNIGHT_HELM_2_PLURAL', 0.05, '[{"static_skill_id":104,"level":2}]', 1, 12.0, 240.0, 0.0, 20, 10, 2, 0.5, 0, '[]', NULL, 0, '[]', NULL, NULL),
(1021, 'ranger_bow_1', 'EQUIP_RANGER_BOW_1', 2, 1, 1, 'equip_ranger_bow_1', 'crate_common', 'EQUIP_RANGER_BOW_1_PLURAL', 0.05, '[{"static_skill_id":105,"level":1},{"static_skill_id":106,"level":1}]', 1, 18.0, 40.0, 0.0, 10, 10, 1, 0.5, 1121, '[{"item_id":2001,"quantity":5},{"item_id":2002,"quantity":1}]', '{"evolve":500}', 0, '[]', NULL, NULL),
(1121, 'ranger_bow_2', 'EQUIP_RANGER_BOW_2', 2, 1, 2, 'equip_ranger_bow_2', 'crate_uncommon', 'EQUIP_RANGER_BOW_2_PLURAL', 0.05, '[{"static_skill_id":105,"level":2},{"static_skill_id":106,"level":2}]', 1, 36.0, 80.0, 0.0, 20, 10, 2, 0.5, 0, '[]', NULL, 0, '[]', NULL, NULL),
(1022, 'ranger_leather_1', 'EQUIP_RANGER_LEATHER_1', 2, 2, 1, 'equip_ranger_leather_1', 'crate_common', 'EQUIP_RANGER_LEATHER_1_PLURAL', 0.05, '[{"static_skill_id":107,"level":1}]', 1, 0.0, 220.0, 0.0, 10, 10, 1, 0.5, 1122, '[{"item_id":2001,"quantity":5},{"item_id":2002,"quantity":1}]', '{"evolve":500}', 0, '[]', NULL, NULL),
(1122, 'ranger_leather_2', 'EQUIP_RANGER_LEATHER_2', 2, 2, 2, 'equip_ranger_leather_2', 'crate_uncommon', 'EQUIP_RANGER_LEATHER_2_PLURAL', 0.05, '[{"static_skill_id":107,"level":2}]', 1, 0.0, 440.0, 0.0, 20, 10, 2, 0.5, 0, '[]', NULL, 0, '[]', NULL, NULL),
(1023, 'ranger_hood_1', 'EQUIP_RANGER_HOOD_1', 2, 3, 1, 'equip_ranger_hood_1', 'crate_common', 'EQUIP_RANGER_HOOD_1_PLURAL', 0.05, '[{"static_skill_id":108,"level":1}]', 1, 6.0, 120.0, 0.0, 10, 10, 1, 0.5, 1123, '[{"item_id":2001,"quantity":5},{"item_id":2002,"quantity":1}]', '{"evolve":500}', 0, '[]', NULL, NULL),
(1123, 'ranger_hood_2', 'EQUIP_RANGER_HOOD_2', 2, 3, 2, 'equip_ranger_hood_2', 'crate_uncommon', 'EQUIP_RANGER_HOOD_2_PLURAL', 0.05, '[{"static_skill_id":108,"level":2}]', 1, 12.0, 240.0, 0.0, 20, 10, 2, 0.5, 0, '[]', NULL, 0, '[]', NULL, NULL),
(1031, 'cleric_mace_1', 'EQUIP_CLERIC_MACE_1', 3, 1, 1, 'equip_cleric_mace_1', 'crate_common', 'EQUIP_CLERIC_MACE_1_PLURAL', 0.05, '[{"static_skill_id":109,"level":1},{"static_skill_id":110,"level":1}]', 1, 9.0, 40.0, 14.0, 10, 10, 1, 0.5, 1131, '[{"item_id":2001,"quantity":5},{"item_id":2002,"quantity":1}]', '{"evolve":500}', 0, '[]', NULL, NULL),
(1131, 'cleric_mace_2', 'EQUIP_CLERIC_MACE_2', 3, 1, 2, 'equip_cleric_mace_2', 'crate_uncommon', 'EQUIP_CLERIC_MACE_2_PLURAL', 0.05, '[{"static_skill_id":109,"level":2},{"static_skill_id":110,"level":2}]', 1, 18.0, 80.0, 28.0, 20, 10, 2, 0.5, 0, '[]', NULL, 0, '[]', NULL, NULL),
(1032, 'cleric_robe_1', 'EQUIP_CLERIC_ROBE_1', 3, 2, 1, 'equip_cleric_robe_1', 'crate_common', 'EQUIP_CLERIC_ROBE_1_PLURAL', 0.05, '[{"static_skill_id":111,"level":1}]', 1, 0.0, 220.0, 0.0, 10, 10, 1, 0.5, 1132, '[{"item_id":2001,"quantity":5},{"item_id":2002,"quantity":1}]', '{"evolve":500}', 0, '[]', NULL, NULL),
(1132, 'cleric_robe_2', 'EQUIP_CLERIC_ROBE_2', 3, 2, 2, 'equip_cleric_robe_2', 'crate_uncommon', 'EQUIP_CLERIC_ROBE_2_PLURAL', 0.05, '[{"static_skill_id":111,"level":2}]', 1, 0.0, 440.0, 0.0, 20, 10, 2, 0.5, 0, '[]', NULL, 0, '[]', NULL, NULL),
(1033, 'cleric_circlet_1', 'EQUIP_CLERIC_CIRCLET_1', 3, 3, 1, 'equip_cleric_circlet_1', 'crate_common', 'EQUIP_CLERIC_CIRCLET_1_PLURAL', 0.05, '[{"static_skill_id":112,"level":1}]', 1, 3.0, 120.0, 0.0, 10, 10, 1, 0.5, 1133, '[{"item_id":2001,"quantity":5},{"item_id":2002,"quantity":1}]', '{"evolve":500}', 0, '[]', NULL, NULL),
(1133, 'cleric_circlet_2', 'EQUIP_CLERIC_CIRCLET_2', 3, 3, 2, 'equip_cleric_circlet_2', 'crate_uncommon', 'EQUIP_CLERIC_CIRCLET_2_PLURAL', 0.05, '[{"static_skill_id":112,"level":2}]', 1, 6.0, 240.0, 0.0, 20, 10, 2, 0.5, 0, '[]', NULL, 0, '[]', NULL, NULL),
(1041, 'mage_staff_1', 'EQUIP_MAGE_STAFF_1', 4, 1, 1, 'equip_mage_staff_1', 'crate_common', 'EQUIP_MAGE_STAFF_1_PLURAL', 0.05, '[{"static_skill_id":113,"level":1},{"static_skill_id":114,"level":1}]', 1, 18.0, 40.0, 0.0, 10, 10, 1, 0.5, 1141, '[{"item_id":2001,"quantity":5},{"item_id":2002,"quantity":1}]', '{"evolve":500}', 0, '[]', NULL, NULL),
(1141, 'mage_staff_2', 'EQUIP_MAGE_STAFF_2', 4, 1, 2, 'equip_mage_staff_2', 'crate_uncommon', 'EQUIP_MAGE_STAFF_2_PLURAL', 0.05, '[{"static_skill_id":113,"level":2},{"static_skill_id":114,"level":2}]', 1, 36.0, 80.0, 0.0, 20, 10, 2, 0.5, 0, '[]', NULL, 0, '[]', NULL, NULL),
(1042, 'mage_cloak_1', 'EQUIP_MAGE_CLOAK_1', 4, 2, 1, 'equip_mage_cloak_1', 'crate_common', 'EQUIP_MAGE_CLOAK_1_PLURAL', 0.05, '[{"static_skill_id":115,"level":1}]', 1, 0.0, 220.0, 0.0, 10, 10, 1, 0.5, 1142, '[{"item_id":2001,"quantity":5},{"item_id":2002,"quantity":1}]', '{"evolve":500}', 0, '[]', NULL, NULL),
(1142, 'mage_cloak_2', 'EQUIP_MAGE_CLOAK_2', 4, 2, 2, 'equip_mage_cloak_2', 'crate_uncommon', 'EQUIP_MAGE_CLOAK_2_PLURAL', 0.05, '[{"static_skill_id":115,"level":2}]', 1, 0.0, 440.0, 0.0, 20, 10, 2, 0.5, 0, '[]', NULL, 0, '[]', NULL, NULL),
(1043, 'mage_hat_1', 'EQUIP_MAGE_HAT_1', 4, 3, 1, 'equip_mage_hat_1', 'crate_common', 'EQUIP_MAGE_HAT_1_PLURAL', 0.05, '[{"static_skill_id":116,"level":1}]', 1, 6.0, 120.0, 0.0, 10, 10, 1, 0.5, 1143, '[{"item_id":2001,"quantity":5},{"item_id":2002,"quantity":1}]', '{"evolve":500}', 0, '[]', NULL, NULL),
(1143, 'mage_hat_2', 'EQUIP_MAGE_HAT_2', 4, 3, 2, 'equip_mage_hat_2', 'crate_uncommon', 'EQUIP_MAGE_HAT_2_PLURAL', 0.05, '[{"static_skill_id":116,"level":2}]', 1, 12.0, 240.0, 0.0, 20, 10, 2, 0.5, 0, '[]', NULL, 0, '[]', NULL, NULL);

-- equipment_level (StaticEquipmentLevel)
CREATE TABLE equipment_level (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, xp_curve INTEGER, level INTEGER, xp INTEGER);
INSERT INTO equipment_level (id, name, display_name, xp_curve, level, xp) VALUES
(1, 'curve1_level1', NULL, 1, 1, 0),
(2, 'curve1_level2', NULL, 1, 2, 100),
(3, 'curve1_level3', NULL, 1, 3, 250),
(4, 'curve1_level4', NULL, 1, 4, 450),
(5, 'curve1_level5', NULL, 1, 5, 700),
(6, 'curve1_level6', NULL, 1, 6, 1000),
(7, 'curve1_level7', NULL, 1, 7, 1400),
(8, 'curve1_level8', NULL, 1, 8, 1900),
(9, 'curve1_level9', NULL, 1, 9, 2500),
(10, 'curve1_level10', NULL, 1, 10, 3200);

-- equipment_slot (StaticEquipmentSlot)
CREATE TABLE equipment_slot (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, type TEXT);
INSERT INTO equipment_slot (id, name, display_name, type) VALUES
(1, 'weapon', 'SLOT_WEAPON_NAME', 'Weapon'),
(2, 'armor', 'SLOT_ARMOR_NAME', 'Armor'),
(3, 'helm', 'SLOT_HELM_NAME', 'Helm');

-- error_string (StaticErrorString)
CREATE TABLE error_string (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, code TEXT, title_text TEXT, body_text TEXT, button_text TEXT, button_function TEXT, button_function_target INTEGER, dismissable INTEGER, icon TEXT);
INSERT INTO error_string (id, name, display_name, code, title_text, body_text, button_text, button_function, button_function_target, dismissable, icon) VALUES
(1, 'connection_failed', 'ERROR_CANTCONNECT_TITLE', 'CONNECTION_FAILED', 'ERROR_CANTCONNECT_TITLE', 'ERROR_CANTCONNECT_BODY', 'RETRY_BUTTON', 'Retry', 0, 0, NULL),
(2, 'login_failed', 'ERROR_LOGINFAILED_TITLE', 'LOGIN_FAILED', 'ERROR_LOGINFAILED_TITLE', 'ERROR_CANTCONNECT_BODY', 'RETRY_BUTTON', 'Retry', 0, 0, NULL),
(3, 'json_reader_exception', 'ERROR_BADRESPONSE_TITLE', 'JSON_READER_EXCEPTION', 'ERROR_BADRESPONSE_TITLE', 'ERROR_BADRESPONSE_BODY', 'RETRY_BUTTON', 'Retry', 0, 0, NULL),
(4, 'invalid_request', 'ERROR_GENERIC_TITLE', 'INVALID_REQUEST', 'ERROR_GENERIC_TITLE', 'ERROR_INVALID_REQUEST_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(5, 'not_enough_hard_currency', 'ERROR_NOT_ENOUGH_TITLE', 'NOT_ENOUGH_HARD_CURRENCY', 'ERROR_NOT_ENOUGH_TITLE', 'ERROR_NOT_ENOUGH_HARD_CURRENCY_BODY', 'GET_GEMS_BUTTON', 'IapPurchase', 0, 1, NULL),
(6, 'not_enough_soft_currency', 'ERROR_NOT_ENOUGH_TITLE', 'NOT_ENOUGH_SOFT_CURRENCY', 'ERROR_NOT_ENOUGH_TITLE', 'ERROR_NOT_ENOUGH_SOFT_CURRENCY_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(7, 'not_enough_energy', 'ERROR_NOT_ENOUGH_TITLE', 'NOT_ENOUGH_ENERGY', 'ERROR_NOT_ENOUGH_TITLE', 'ERROR_NOT_ENOUGH_ENERGY_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(8, 'not_enough_guild_restock_currency', 'ERROR_NOT_ENOUGH_TITLE', 'NOT_ENOUGH_GUILD_RESTOCK_CURRENCY', 'ERROR_NOT_ENOUGH_TITLE', 'ERROR_NOT_ENOUGH_GUILD_RESTOCK_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(9, 'not_enough_personal_guild_currency', 'ERROR_NOT_ENOUGH_TITLE', 'NOT_ENOUGH_PERSONAL_GUILD_CURRENCY', 'ERROR_NOT_ENOUGH_TITLE', 'ERROR_NOT_ENOUGH_PERSONAL_GUILD_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(10, 'resource_already_full', 'ERROR_GENERIC_TITLE', 'RESOURCE_ALREADY_FULL', 'ERROR_GENERIC_TITLE', 'ERROR_RESOURCE_FULL_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(11, 'goal_not_claimable', 'ERROR_GENERIC_TITLE', 'GOAL_NOT_CLAIMABLE', 'ERROR_GENERIC_TITLE', 'ERROR_GOAL_NOT_CLAIMABLE_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(12, 'item_expired', 'ERROR_GENERIC_TITLE', 'ITEM_EXPIRED', 'ERROR_GENERIC_TITLE', 'ERROR_ITEM_EXPIRED_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(13, 'act_locked', 'ERROR_LOCKED_TITLE', 'ACT_LOCKED', 'ERROR_LOCKED_TITLE', 'ERROR_ACT_LOCKED_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(14, 'out_of_attempt_resets', 'ERROR_GENERIC_TITLE', 'OUT_OF_ATTEMPT_RESETS', 'ERROR_GENERIC_TITLE', 'ERROR_OUT_OF_ATTEMPT_RESETS_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(15, 'insufficient_pvp_min_level', 'ERROR_LOCKED_TITLE', 'INSUFFICIENT_PVP_MIN_LEVEL', 'ERROR_LOCKED_TITLE', 'ERROR_PVP_MIN_LEVEL_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(16, 'insufficient_limited_pve_min_level', 'ERROR_LOCKED_TITLE', 'INSUFFICIENT_LIMITED_PVE_MIN_LEVEL', 'ERROR_LOCKED_TITLE', 'ERROR_LIMITED_PVE_MIN_LEVEL_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(17, 'insufficient_harvester_min_level', 'ERROR_LOCKED_TITLE', 'INSUFFICIENT_HARVESTER_MIN_LEVEL', 'ERROR_LOCKED_TITLE', 'ERROR_HARVESTER_MIN_LEVEL_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(18, 'insufficient_raid_boss_min_level', 'ERROR_LOCKED_TITLE', 'INSUFFICIENT_RAID_BOSS_MIN_LEVEL', 'ERROR_LOCKED_TITLE', 'ERROR_RAID_BOSS_MIN_LEVEL_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(19, 'insufficient_personal_boss_min_level', 'ERROR_LOCKED_TITLE', 'INSUFFICIENT_PERSONAL_BOSS_MIN_LEVEL', 'ERROR_LOCKED_TITLE', 'ERROR_PERSONAL_BOSS_MIN_LEVEL_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(20, 'insufficient_koh_castle_min_level', 'ERROR_LOCKED_TITLE', 'INSUFFICIENT_KOH_CASTLE_MIN_LEVEL', 'ERROR_LOCKED_TITLE', 'ERROR_KOH_CASTLE_MIN_LEVEL_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(21, 'koh_castle_not_active', 'ERROR_GENERIC_TITLE', 'KOH_CASTLE_NOT_ACTIVE', 'ERROR_GENERIC_TITLE', 'ERROR_KOH_CASTLE_NOT_ACTIVE_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(22, 'cannot_attack_not_in_guild', 'ERROR_GUILD_TITLE', 'CANNOT_ATTACK_NOT_IN_GUILD', 'ERROR_GUILD_TITLE', 'ERROR_NOT_IN_GUILD_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(23, 'cannot_perform_action_outside_of_guild', 'ERROR_GUILD_TITLE', 'CANNOT_PERFORM_ACTION_OUTSIDE_OF_GUILD', 'ERROR_GUILD_TITLE', 'ERROR_NOT_IN_GUILD_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(24, 'cannot_upgrade_rank', 'ERROR_GUILD_TITLE', 'CANNOT_UPGRADE_RANK', 'ERROR_GUILD_TITLE', 'ERROR_CANNOT_UPGRADE_RANK_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(25, 'guild_item_locked', 'ERROR_GUILD_TITLE', 'GUILD_ITEM_LOCKED', 'ERROR_GUILD_TITLE', 'ERROR_GUILD_ITEM_LOCKED_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(26, 'guild_name_too_short', 'ERROR_GUILD_TITLE', 'GUILD_NAME_TOO_SHORT', 'ERROR_GUILD_TITLE', 'ERROR_GUILD_NAME_TOO_SHORT_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(27, 'guild_request_pending', 'ERROR_GUILD_TITLE', 'GUILD_REQUEST_PENDING', 'ERROR_GUILD_TITLE', 'ERROR_GUILD_REQUEST_PENDING_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(28, 'enhance_at_max_level', 'ERROR_GENERIC_TITLE', 'ENHANCE_AT_MAX_LEVEL', 'ERROR_GENERIC_TITLE', 'ERROR_ENHANCE_AT_MAX_LEVEL_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(29, 'enhance_material_stack_depleted', 'ERROR_GENERIC_TITLE', 'ENHANCE_MATERIAL_STACK_DEPLETED', 'ERROR_GENERIC_TITLE', 'ERROR_ENHANCE_MATERIAL_DEPLETED_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(30, 'iap_device_not_supported', 'ERROR_STORE_TITLE', 'IAP_DEVICE_NOT_SUPPORTED', 'ERROR_STORE_TITLE', 'ERROR_IAP_DEVICE_NOT_SUPPORTED_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(31, 'iap_expired', 'ERROR_STORE_TITLE', 'IAP_EXPIRED', 'ERROR_STORE_TITLE', 'ERROR_IAP_EXPIRED_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(32, 'iap_product_list_request_fail', 'ERROR_STORE_TITLE', 'IAP_PRODUCT_LIST_REQUEST_FAIL', 'ERROR_STORE_TITLE', 'ERROR_IAP_PRODUCT_LIST_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(33, 'iap_purchase_failed', 'ERROR_STORE_TITLE', 'IAP_PURCHASE_FAILED', 'ERROR_STORE_TITLE', 'ERROR_IAP_PURCHASE_FAILED_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(34, 'add_harvester_attempts_msg', 'INFO_ATTEMPTS_TITLE', 'ADD_HARVESTER_ATTEMPTS_MSG', 'INFO_ATTEMPTS_TITLE', 'INFO_ADD_HARVESTER_ATTEMPTS_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(35, 'add_personal_boss_attempts_msg', 'INFO_ATTEMPTS_TITLE', 'ADD_PERSONAL_BOSS_ATTEMPTS_MSG', 'INFO_ATTEMPTS_TITLE', 'INFO_ADD_PERSONAL_BOSS_ATTEMPTS_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(36, 'harvester_attempts_reset_timer', 'INFO_ATTEMPTS_TITLE', 'HARVESTER_ATTEMPTS_RESET_TIMER', 'INFO_ATTEMPTS_TITLE', 'Your mine attempts reset in {0}.', 'OK_BUTTON', 'None', 0, 1, NULL),
(37, 'personal_boss_attempts_reset_timer', 'INFO_ATTEMPTS_TITLE', 'PERSONAL_BOSS_ATTEMPTS_RESET_TIMER', 'INFO_ATTEMPTS_TITLE', 'Your boss attempts reset in {0}.', 'OK_BUTTON', 'None', 0, 1, NULL),
(38, 'experience_widget', 'INFO_EXPERIENCE_TITLE', 'EXPERIENCE_WIDGET', 'INFO_EXPERIENCE_TITLE', 'INFO_EXPERIENCE_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(39, 'soft_currency_widget', 'INFO_GOLD_TITLE', 'SOFT_CURRENCY_WIDGET', 'INFO_GOLD_TITLE', 'INFO_GOLD_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(40, 'power_widget', 'INFO_POWER_TITLE', 'POWER_WIDGET', 'INFO_POWER_TITLE', 'INFO_POWER_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(41, 'trophy_widget', 'INFO_TROPHY_TITLE', 'TROPHY_WIDGET', 'INFO_TROPHY_TITLE', 'INFO_TROPHY_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(42, 'guild_restock_widget', 'INFO_GUILD_RESTOCK_TITLE', 'GUILD_RESTOCK_WIDGET', 'INFO_GUILD_RESTOCK_TITLE', 'INFO_GUILD_RESTOCK_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(43, 'personal_guild_widget', 'INFO_PERSONAL_GUILD_TITLE', 'PERSONAL_GUILD_WIDGET', 'INFO_PERSONAL_GUILD_TITLE', 'INFO_PERSONAL_GUILD_BODY', 'OK_BUTTON', 'None', 0, 1, NULL);

-- goal (StaticGoal)
CREATE TABLE goal (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, title TEXT, description TEXT, chain_id INTEGER, chain_step INTEGER, requirement_type TEXT, requirement_constraints TEXT, currency_rewards TEXT, resource_rewards TEXT, loot_category_group_id INTEGER, vip_xp_reward INTEGER, client_display_type TEXT, recurrence_start_time INTEGER, recurrence_seconds INTEGER, requirement_quantity INTEGER, home_display_order INTEGER, home_icon TEXT, google_achievement_id TEXT, home_icon_claim_vfx INTEGER, home_icon_claim_sfx INTEGER, detail_title TEXT);
INSERT INTO goal (id, name, display_name, title, description, chain_id, chain_step, requirement_type, requirement_constraints, currency_rewards, resource_rewards, loot_category_group_id, vip_xp_reward, client_display_type, recurrence_start_time, recurrence_seconds, requirement_quantity, home_display_order, home_icon, google_achievement_id, home_icon_claim_vfx, home_icon_claim_sfx, detail_title) VALUES
(8001, 'daily_gold', 'GOAL_DAILY_GOLD_NAME', 'GOAL_DAILY_GOLD_TITLE', 'GOAL_DAILY_GOLD_DESC', 0, 0, 'Fight', '[]', '[{"type":"SoftCurrency","amount":500}]', '[]', 0, 0, 'Quest', 1735689600, 86400, 0, 1, 'home_daily_gold', NULL, 323, 417, 'GOAL_DAILY_GOLD_TITLE'),
(8002, 'daily_energy', 'GOAL_DAILY_ENERGY_NAME', 'GOAL_DAILY_ENERGY_TITLE', 'GOAL_DAILY_ENERGY_DESC', 0, 0, 'Fight', '[]', '[]', '[{"type":"Energy","amount":30}]', 0, 0, 'Quest', 1735689600, 21600, 0, 2, 'home_daily_energy', NULL, 323, 408, 'GOAL_DAILY_ENERGY_TITLE'),
(8003, 'daily_chest', 'GOAL_DAILY_CHEST_NAME', 'GOAL_DAILY_CHEST_TITLE', 'GOAL_DAILY_CHEST_DESC', 0, 0, 'Fight', '[]', '[]', '[]', 34, 0, 'Quest', 1735689600, 86400, 0, 3, 'home_daily_chest', NULL, 323, 418, 'GOAL_DAILY_CHEST_TITLE'),
(8011, 'win_battles', 'GOAL_WIN_BATTLES_NAME', 'GOAL_WIN_BATTLES_TITLE', 'GOAL_WIN_BATTLES_DESC', 0, 0, 'Fight', '[]', '[{"type":"SoftCurrency","amount":200}]', '[]', 0, 10, 'DailyQuest', 1735689600, 86400, 3, 0, NULL, NULL, 0, 0, 'GOAL_WIN_BATTLES_TITLE'),
(8012, 'upgrade_equipment', 'GOAL_UPGRADE_EQUIPMENT_NAME', 'GOAL_UPGRADE_EQUIPMENT_TITLE', 'GOAL_UPGRADE_EQUIPMENT_DESC', 0, 0, 'EquipmentUpgrade', '[]', '[{"type":"HardCurrency","amount":5}]', '[]', 0, 10, 'DailyQuest', 1735689600, 86400, 1, 0, NULL, NULL, 0, 0, 'GOAL_UPGRADE_EQUIPMENT_TITLE'),
(8021, 'clear_act_1', 'GOAL_CLEAR_ACT_1_NAME', 'GOAL_CLEAR_ACT_1_TITLE', 'GOAL_CLEAR_ACT_1_DESC', 0, 0, 'Fight', '[{"type":"Dungeon","values":["5004"]}]', '[{"type":"HardCurrency","amount":50}]', '[]', 0, 0, 'Achievement', 1735689600, 0, 1, 0, NULL, NULL, 0, 0, 'GOAL_CLEAR_ACT_1_TITLE');

-- guild_rank (StaticGuildRank)
CREATE TABLE guild_rank (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, rank INTEGER, description TEXT);
INSERT INTO guild_rank (id, name, display_name, rank, description) VALUES
(1, 'leader', 'GUILD_RANK_LEADER', 1, 'GUILD_RANK_LEADER_DESC'),
(2, 'officer', 'GUILD_RANK_OFFICER', 2, 'GUILD_RANK_OFFICER_DESC'),
(3, 'member', 'GUILD_RANK_MEMBER', 3, 'GUILD_RANK_MEMBER_DESC');

-- hero (StaticHero)
CREATE TABLE hero (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, character TEXT, equip_anim TEXT);
INSERT INTO hero (id, name, display_name, character, equip_anim) VALUES
(1, 'knight', 'HERO_KNIGHT_NAME', 'knight', 'equip'),
(2, 'ranger', 'HERO_RANGER_NAME', 'ranger', 'equip'),
(3, 'cleric', 'HERO_CLERIC_NAME', 'cleric', 'equip'),
(4, 'mage', 'HERO_MAGE_NAME', 'mage', 'equip');

-- home_news (StaticHomeNews)
CREATE TABLE home_news (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, limited_tag TEXT, title TEXT, description TEXT, image TEXT, display_order INTEGER, button_text TEXT, button_function TEXT, button_function_target INTEGER, num_times_shown INTEGER);
INSERT INTO home_news (id, name, display_name, limited_tag, title, description, image, display_order, button_text, button_function, button_function_target, num_times_shown) VALUES
(1, 'welcome', 'NEWS_WELCOME_TITLE', NULL, 'NEWS_WELCOME_TITLE', 'NEWS_WELCOME_DESC', NULL, 1, 'OK_BUTTON', 'None', 0, 1);

-- iap (StaticIap)
CREATE TABLE iap (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, limited_tag TEXT, product_id TEXT, icon TEXT, display_order INTEGER, currency_rewards TEXT, display_base_currency_reward TEXT, loot_category_group_id INTEGER);
INSERT INTO iap (id, name, display_name, limited_tag, product_id, icon, display_order, currency_rewards, display_base_currency_reward, loot_category_group_id) VALUES
(9001, 'gems_small', 'IAP_GEMS_SMALL_NAME', NULL, 'hol.gems_small', 'iap_gems_small', 1, '[{"type":"HardCurrency","amount":100}]', '[{"type":"HardCurrency","amount":100}]', 0),
(9002, 'gems_large', 'IAP_GEMS_LARGE_NAME', NULL, 'hol.gems_large', 'iap_gems_large', 2, '[{"type":"HardCurrency","amount":550}]', '[{"type":"HardCurrency","amount":500}]', 0);

-- item (StaticItem)
CREATE TABLE item (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, limited_tag TEXT, type TEXT, display_icon TEXT, description TEXT, plural_display_name TEXT, rarity INTEGER, skill INTEGER, hero_class INTEGER, affixes TEXT, base_enhance_xp INTEGER, duration_hours REAL, vip_mode_duration_hours REAL, max_duration_hours REAL, costs TEXT, in_store INTEGER, loot_category_group_id INTEGER, upgrade_rank_group_id INTEGER, dungeon_id INTEGER, how_to_get TEXT, display_order INTEGER);
INSERT INTO item (id, name, display_name, limited_tag, type, display_icon, description, plural_display_name, rarity, skill, hero_class, affixes, base_enhance_xp, duration_hours, vip_mode_duration_hours, max_duration_hours, costs, in_store, loot_category_group_id, upgrade_rank_group_id, dungeon_id, how_to_get, display_order) VALUES
(2001, 'iron_ore', 'ITEM_IRON_ORE_NAME', NULL, 0, 'item_iron_ore', 'ITEM_IRON_ORE_DESC', 'ITEM_IRON_ORE_PLURAL', 1, 0, 0, '[]', 50, 0.0, 0.0, 0.0, '[{"type":"SoftCurrency","amount":10}]', 0, 0, 0, 0, '[1]', 1),
(2002, 'arcane_dust', 'ITEM_ARCANE_DUST_NAME', NULL, 0, 'item_arcane_dust', 'ITEM_ARCANE_DUST_DESC', 'ITEM_ARCANE_DUST_PLURAL', 2, 0, 0, '[]', 150, 0.0, 0.0, 0.0, '[{"type":"HardCurrency","amount":5}]', 1, 0, 0, 0, '[1]', 2),
(2003, 'treasure_chest', 'ITEM_TREASURE_CHEST_NAME', NULL, 2, 'item_treasure_chest', 'ITEM_TREASURE_CHEST_DESC', 'ITEM_TREASURE_CHEST_PLURAL', 3, 0, 0, '[]', 0, 0.0, 0.0, 0.0, '[{"type":"HardCurrency","amount":50}]', 1, 32, 0, 0, '[]', 3),
(2010, 'player_xp', 'ITEM_PLAYER_XP_NAME', NULL, 2, 'icon_xp', 'ITEM_PLAYER_XP_DESC', 'ITEM_PLAYER_XP_NAME', 1, 0, 0, '[]', 0, 0.0, 0.0, 0.0, '[]', 0, 0, 0, 0, '[]', 10);

-- leaderboard (StaticLeaderboard)
CREATE TABLE leaderboard (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, limited_tag TEXT, entity TEXT, description TEXT, icon TEXT, metric_name TEXT, featured_reward_title TEXT, featured_reward_description TEXT);

-- leaderboard_tier (StaticLeaderboardTier)
CREATE TABLE leaderboard_tier (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, leaderboard_id INTEGER, min_rank INTEGER, max_rank INTEGER, loot_category_group_id INTEGER);

-- loot (StaticLoot)
CREATE TABLE loot (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, type TEXT, reward_id INTEGER, quantity INTEGER, featured_loot_description TEXT);
INSERT INTO loot (id, name, display_name, type, reward_id, quantity, featured_loot_description) VALUES
(3001, 'loot_3001', NULL, 'SoftCurrency', 0, 100, NULL),
(3002, 'loot_3002', NULL, 'SoftCurrency', 0, 500, NULL),
(3003, 'loot_3003', NULL, 'Currency', 1, 10, NULL),
(3004, 'loot_3004', NULL, 'Item', 2001, 3, NULL),
(3005, 'loot_3005', NULL, 'Item', 2002, 1, NULL),
(3006, 'loot_3006', NULL, 'Equipment', 1011, 1, 'LOOT_FEATURED_EQUIPMENT'),
(3007, 'loot_3007', NULL, 'Equipment', 1021, 1, 'LOOT_FEATURED_EQUIPMENT'),
(3008, 'loot_3008', NULL, 'Equipment', 1031, 1, 'LOOT_FEATURED_EQUIPMENT'),
(3009, 'loot_3009', NULL, 'Equipment', 1041, 1, 'LOOT_FEATURED_EQUIPMENT'),
(3010, 'loot_3010', NULL, 'Item', 2003, 1, NULL);

-- loot_category (StaticLootCategory)
CREATE TABLE loot_category (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, group_id INTEGER, loot_id INTEGER, is_featured INTEGER);
INSERT INTO loot_category (id, name, display_name, group_id, loot_id, is_featured) VALUES
(3101, 'group31_loot3001', NULL, 31, 3001, 0),
(3102, 'group31_loot3004', NULL, 31, 3004, 0),
(3103, 'group32_loot3002', NULL, 32, 3002, 0),
(3104, 'group32_loot3003', NULL, 32, 3003, 0),
(3105, 'group32_loot3005', NULL, 32, 3005, 0),
(3106, 'group32_loot3006', NULL, 32, 3006, 1),
(3107, 'group32_loot3007', NULL, 32, 3007, 1),
(3108, 'group32_loot3008', NULL, 32, 3008, 1),
(3109, 'group32_loot3009', NULL, 32, 3009, 1),
(3110, 'group33_loot3004', NULL, 33, 3004, 0),
(3111, 'group33_loot3005', NULL, 33, 3005, 0),
(3112, 'group33_loot3006', NULL, 33, 3006, 1),
(3113, 'group33_loot3007', NULL, 33, 3007, 1),
(3114, 'group33_loot3008', NULL, 33, 3008, 1),
(3115, 'group33_loot3009', NULL, 33, 3009, 1),
(3116, 'group34_loot3002', NULL, 34, 3002, 0),
(3117, 'group34_loot3004', NULL, 34, 3004, 0),
(3118, 'group34_loot3005', NULL, 34, 3005, 0);

-- monster (StaticMonster)
CREATE TABLE monster (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, affixes TEXT, character TEXT, texture TEXT, skills TEXT, display_level INTEGER, loot_category_group_id TEXT, soft_currency_reward TEXT, scale REAL, death_sfx TEXT, health INTEGER, track_health INTEGER, rank TEXT);
INSERT INTO monster (id, name, display_name, affixes, character, texture, skills, display_level, loot_category_group_id, soft_currency_reward, scale, death_sfx, health, track_health, rank) VALUES
(7001, 'goblin', 'MONSTER_GOBLIN_NAME', '[]', 'goblin', 'goblin_green', '[{"static_skill_id":151,"level":1}]', 1, '[{"value":31}]', '[{"value":5}]', 1.0, '[432]', 300, 0, 'Normal'),
(7002, 'goblin_archer', 'MONSTER_GOBLIN_ARCHER_NAME', '[]', 'goblin', 'goblin_brown', '[{"static_skill_id":152,"level":2}]', 2, '[{"value":31}]', '[{"value":6}]', 1.0, '[432]', 220, 0, 'Normal'),
(7003, 'wolf', 'MONSTER_WOLF_NAME', '[]', 'wolf', 'wolf_grey', '[{"static_skill_id":151,"level":3}]', 3, '[{"value":31}]', '[{"value":8}]', 1.1, '[432]', 380, 0, 'Elite'),
(7004, 'goblin_chief', 'MONSTER_GOBLIN_CHIEF_NAME', '[]', 'goblin', 'goblin_chief', '[{"static_skill_id":151,"level":5},{"static_skill_id":153,"level":5}]', 5, '[{"value":33}]', '[{"value":50}]', 1.4, '[432]', 2000, 1, 'Boss');

-- monster_category (StaticMonsterCategory)
CREATE TABLE monster_category (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, group_id INTEGER, monster_id INTEGER);
INSERT INTO monster_category (id, name, display_name, group_id, monster_id) VALUES
(6201, 'group71_monster7001', NULL, 71, 7001),
(6202, 'group71_monster7001', NULL, 71, 7001),
(6203, 'group72_monster7001', NULL, 72, 7001),
(6204, 'group72_monster7002', NULL, 72, 7002),
(6205, 'group73_monster7002', NULL, 73, 7002),
(6206, 'group73_monster7002', NULL, 73, 7002),
(6207, 'group73_monster7003', NULL, 73, 7003),
(6208, 'group74_monster7003', NULL, 74, 7003),
(6209, 'group74_monster7003', NULL, 74, 7003),
(6210, 'group75_monster7001', NULL, 75, 7001),
(6211, 'group75_monster7002', NULL, 75, 7002),
(6212, 'group75_monster7004', NULL, 75, 7004);

-- player_level (StaticPlayerLevel)
CREATE TABLE player_level (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, level INTEGER, max_energy INTEGER, max_stamina INTEGER, max_spirit INTEGER, harvester_refresh_cost TEXT, harvester_battle_list_refresh_cost TEXT);
INSERT INTO player_level (id, name, display_name, level, max_energy, max_stamina, max_spirit, harvester_refresh_cost, harvester_battle_list_refresh_cost) VALUES
(1, 'level1', NULL, 1, 32, 10, 5, '{"type":"HardCurrency","amount":10}', '{"type":"HardCurrency","amount":5}'),
(2, 'level2', NULL, 2, 34, 10, 5, '{"type":"HardCurrency","amount":10}', '{"type":"HardCurrency","amount":5}'),
(3, 'level3', NULL, 3, 36, 10, 5, '{"type":"HardCurrency","amount":10}', '{"type":"HardCurrency","amount":5}'),
(4, 'level4', NULL, 4, 38, 10, 5, '{"type":"HardCurrency","amount":10}', '{"type":"HardCurrency","amount":5}'),
(5, 'level5', NULL, 5, 40, 10, 5, '{"type":"HardCurrency","amount":10}', '{"type":"HardCurrency","amount":5}'),
(6, 'level6', NULL, 6, 42, 10, 5, '{"type":"HardCurrency","amount":10}', '{"type":"HardCurrency","amount":5}'),
(7, 'level7', NULL, 7, 44, 10, 5, '{"type":"HardCurrency","amount":10}', '{"type":"HardCurrency","amount":5}'),
(8, 'level8', NULL, 8, 46, 10, 5, '{"type":"HardCurrency","amount":10}', '{"type":"HardCurrency","amount":5}'),
(9, 'level9', NULL, 9, 48, 10, 5, '{"type":"HardCurrency","amount":10}', '{"type":"HardCurrency","amount":5}'),
(10, 'level10', NULL, 10, 50, 10, 5, '{"type":"HardCurrency","amount":10}', '{"type":"HardCurrency","amount":5}');

-- pvp_league (StaticPvpLeague)
CREATE TABLE pvp_league (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, rank INTEGER, icon TEXT, display_multiplier TEXT, soft_currency_reward TEXT, loot_category_group_id TEXT);
INSERT INTO pvp_league (id, name, display_name, rank, icon, display_multiplier, soft_currency_reward, loot_category_group_id) VALUES
(1, 'bronze', 'PVP_LEAGUE_BRONZE', 1, 'league_bronze', 'x1', '[{"value":100}]', '[{"value":31}]'),
(2, 'silver', 'PVP_LEAGUE_SILVER', 2, 'league_silver', 'x1.5', '[{"value":150}]', '[{"value":31}]'),
(3, 'gold', 'PVP_LEAGUE_GOLD', 3, 'league_gold', 'x2', '[{"value":200}]', '[{"value":31}]');

-- rarity (StaticRarity)
CREATE TABLE rarity (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, type TEXT, mm_style TEXT);
INSERT INTO rarity (id, name, display_name, type, mm_style) VALUES
(1, 'common', 'RARITY_COMMON', 'Common', 'rarity_common'),
(2, 'uncommon', 'RARITY_UNCOMMON', 'Uncommon', 'rarity_uncommon'),
(3, 'rare', 'RARITY_RARE', 'Rare', 'rarity_rare'),
(4, 'epic', 'RARITY_EPIC', 'Epic', 'rarity_epic'),
(5, 'legendary', 'RARITY_LEGENDARY', 'Legendary', 'rarity_legendary');

-- skill (StaticSkill)
CREATE TABLE skill (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, ai_global_cooldown_seconds REAL, ai_max_level_cooldown REAL, ai_min_level_cooldown REAL, animation TEXT, channeling_progress_removal_seconds REAL, channeling_recast_seconds REAL, channeling_time_seconds REAL, channeling_visual_fx_list TEXT, casting_progress_removal_seconds REAL, description TEXT, description_formulae TEXT, effects TEXT, excluded_target_affix_tags TEXT, global_cooldown_seconds REAL, icon TEXT, is_activatable INTEGER, is_ai_cooldown_reducible INTEGER, is_global_cooldown_reducible INTEGER, max_range_yards REAL, min_range_yards REAL, min_level INTEGER, max_level INTEGER, min_level_cast_time_seconds REAL, max_level_cast_time_seconds REAL, min_level_startup_delay_seconds REAL, max_level_startup_delay_seconds REAL, min_level_cooldown_seconds REAL, max_level_cooldown_seconds REAL, min_level_mana_cost REAL, max_level_mana_cost REAL, max_num_casting_progress_removals INTEGER, max_num_channeling_progress_removals INTEGER, min_target_health_percent REAL, max_target_health_percent REAL, min_target_mana_percent REAL, max_target_mana_percent REAL, min_health_percent REAL, max_health_percent REAL, min_mana_percent REAL, max_mana_percent REAL, min_battle_time_seconds REAL, max_battle_time_seconds REAL, power_base_amount INTEGER, power_scalar REAL, priority INTEGER, required_target_affix_tags TEXT, tags TEXT, target_type TEXT, target_list_type TEXT, weight REAL, casting_sfx TEXT, execute_cast_sfx TEXT, channeling_sfx TEXT, ui_target_type TEXT, channeling_first_cast_seconds REAL, animation_speed REAL, casting_visual_fx_list TEXT, anim_visual_fx_list TEXT, damage_description TEXT);
INSERT INTO skill (id, name, display_name, ai_global_cooldown_seconds, ai_max_level_cooldown, ai_min_level_cooldown, animation, channeling_progress_removal_seconds, channeling_recast_seconds, channeling_time_seconds, channeling_visual_fx_list, casting_progress_removal_seconds, description, description_formulae, effects, excluded_target_affix_tags, global_cooldown_seconds, icon, is_activatable, is_ai_cooldown_reducible, is_global_cooldown_reducible, max_range_yards, min_range_yards, min_level, max_level, min_level_cast_time_seconds, max_level_cast_time_seconds, min_level_startup_delay_seconds, max_level_startup_delay_seconds, min_level_cooldown_seconds, max_level_cooldown_seconds, min_level_mana_cost, max_level_mana_cost, max_num_casting_progress_removals, max_num_channeling_progress_removals, min_target_health_percent, max_target_health_percent, min_target_mana_percent, max_target_mana_percent, min_health_percent, max_health_percent, min_mana_percent, max_mana_percent, min_battle_time_seconds, max_battle_time_seconds, power_base_amount, power_scalar, priority, required_target_affix_tags, tags, target_type, target_list_type, weight, casting_sfx, execute_cast_sfx, channeling_sfx, ui_target_type, channeling_first_cast_seconds, animation_speed, casting_visual_fx_list, anim_visual_fx_list, damage_description) VALUES
(101, 'knight_attack', 'SKILL_KNIGHT_ATTACK_NAME', 1.0, 1.5, 1.5, 'attack', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_KNIGHT_ATTACK_DESC', '["cooldown"]', '[{"static_effect_id":201}]', '[]', 0.0, 'skill_knight_attack', 0, 1, 1, 2.5, 0.0, 1, 10, 0.4, 0.4, 0.2, 0.2, 1.5, 1.5, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 8, 1.0, 1, '[]', '["damage"]', 'Enemy', 'Single', 1.0, '[]', '[]', '[]', 'None', 0.0, 1.0, '[]', '[]', 'SKILL_KNIGHT_ATTACK_DAMAGE'),
(102, 'shield_bash', 'SKILL_SHIELD_BASH_NAME', 1.0, 12.0, 12.0, 'attack_special', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_SHIELD_BASH_DESC', '["cooldown"]', '[{"static_effect_id":201},{"static_effect_id":205}]', '[]', 1.0, 'skill_shield_bash', 1, 1, 1, 2.5, 0.0, 1, 10, 0.6, 0.5, 0.2, 0.2, 12.0, 9.6, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 20, 1.5, 2, '[]', '["damage"]', 'Enemy', 'Single', 1.0, '[]', '[428]', '[]', 'TargetEnemy', 0.0, 1.0, '[]', '[]', 'SKILL_SHIELD_BASH_DAMAGE'),
(103, 'guardian', 'SKILL_GUARDIAN_NAME', 1.0, 18.0, 18.0, 'cast', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_GUARDIAN_DESC', '["cooldown"]', '[{"static_effect_id":206}]', '[]', 1.0, 'skill_guardian', 1, 1, 1, 0.0, 0.0, 1, 10, 0.6, 0.5, 0.2, 0.2, 18.0, 14.4, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 40, 1.0, 2, '[]', '["heal"]', 'Self', 'Single', 1.0, '[]', '[]', '[]', 'TargetSelfGlobal', 0.0, 1.0, '[]', '[]', 'SKILL_GUARDIAN_DAMAGE'),
(104, 'cleave', 'SKILL_CLEAVE_NAME', 1.0, 15.0, 15.0, 'attack_special', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_CLEAVE_DESC', '["cooldown"]', '[{"static_effect_id":201}]', '[]', 1.0, 'skill_cleave', 1, 1, 1, 3.0, 0.0, 1, 10, 0.6, 0.5, 0.2, 0.2, 15.0, 12.0, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 15, 1.2, 2, '[]', '["damage"]', 'Enemy', 'Team', 1.0, '[]', '[428]', '[]', 'TargetSelfGlobal', 0.0, 1.0, '[]', '[]', 'SKILL_CLEAVE_DAMAGE'),
(105, 'ranger_attack', 'SKILL_RANGER_ATTACK_NAME', 1.0, 1.4, 1.4, 'attack', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_RANGER_ATTACK_DESC', '["cooldown"]', '[{"static_effect_id":202}]', '[]', 0.0, 'skill_ranger_attack', 0, 1, 1, 12.0, 0.0, 1, 10, 0.4, 0.4, 0.2, 0.2, 1.4, 1.4, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 7, 1.0, 1, '[]', '["damage"]', 'Enemy', 'Single', 1.0, '[]', '[]', '[]', 'None', 0.0, 1.0, '[]', '[]', 'SKILL_RANGER_ATTACK_DAMAGE'),
(106, 'volley', 'SKILL_VOLLEY_NAME', 1.0, 16.0, 16.0, 'attack_special', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_VOLLEY_DESC', '["cooldown"]', '[{"static_effect_id":202}]', '[]', 1.0, 'skill_volley', 1, 1, 1, 12.0, 0.0, 1, 10, 0.6, 0.5, 0.2, 0.2, 16.0, 12.8, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 12, 1.0, 2, '[]', '["damage"]', 'Enemy', 'Team', 1.0, '[]', '[429]', '[]', 'TargetSelfGlobal', 0.0, 1.0, '[]', '[]', 'SKILL_VOLLEY_DAMAGE'),
(107, 'pinning_shot', 'SKILL_PINNING_SHOT_NAME', 1.0, 12.0, 12.0, 'attack_special', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_PINNING_SHOT_DESC', '["cooldown"]', '[{"static_effect_id":202},{"static_effect_id":205}]', '[]', 1.0, 'skill_pinning_shot', 1, 1, 1, 14.0, 0.0, 1, 10, 0.6, 0.5, 0.2, 0.2, 12.0, 9.6, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 18, 1.4, 2, '[]', '["damage"]', 'Enemy', 'Single', 1.0, '[]', '[429]', '[]', 'TargetEnemy', 0.0, 1.0, '[]', '[]', 'SKILL_PINNING_SHOT_DAMAGE'),
(108, 'fire_arrow', 'SKILL_FIRE_ARROW_NAME', 1.0, 10.0, 10.0, 'attack_special', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_FIRE_ARROW_DESC', '["cooldown"]', '[{"static_effect_id":202},{"static_effect_id":207}]', '[]', 1.0, 'skill_fire_arrow', 1, 1, 1, 14.0, 0.0, 1, 10, 0.6, 0.5, 0.2, 0.2, 10.0, 8.0, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 16, 1.3, 2, '[]', '["damage"]', 'Enemy', 'Single', 1.0, '[]', '[429]', '[]', 'TargetEnemy', 0.0, 1.0, '[]', '[]', 'SKILL_FIRE_ARROW_DAMAGE'),
(109, 'cleric_attack', 'SKILL_CLERIC_ATTACK_NAME', 1.0, 1.6, 1.6, 'attack', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_CLERIC_ATTACK_DESC', '["cooldown"]', '[{"static_effect_id":208}]', '[]', 0.0, 'skill_cleric_attack', 0, 1, 1, 8.0, 0.0, 1, 10, 0.4, 0.4, 0.2, 0.2, 1.6, 1.6, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 6, 1.0, 1, '[]', '["damage"]', 'Enemy', 'Single', 1.0, '[]', '[]', '[]', 'None', 0.0, 1.0, '[]', '[]', 'SKILL_CLERIC_ATTACK_DAMAGE'),
(110, 'heal', 'SKILL_HEAL_NAME', 1.0, 8.0, 8.0, 'cast', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_HEAL_DESC', '["cooldown"]', '[{"static_effect_id":203}]', '[]', 1.0, 'skill_heal', 1, 1, 1, 10.0, 0.0, 1, 10, 0.6, 0.5, 0.2, 0.2, 8.0, 6.4, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 40, 2.0, 2, '[]', '["heal"]', 'AliveAlly', 'Single', 1.0, '[]', '[430]', '[]', 'TargetAlly', 0.0, 1.0, '[]', '[]', 'SKILL_HEAL_DAMAGE'),
(111, 'mass_heal', 'SKILL_MASS_HEAL_NAME', 1.0, 20.0, 20.0, 'cast', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_MASS_HEAL_DESC', '["cooldown"]', '[{"static_effect_id":203}]', '[]', 1.0, 'skill_mass_heal', 1, 1, 1, 0.0, 0.0, 1, 10, 0.6, 0.5, 0.2, 0.2, 20.0, 16.0, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 25, 1.2, 2, '[]', '["heal"]', 'AliveAlly', 'Team', 1.0, '[]', '[430]', '[]', 'TargetSelfGlobal', 0.0, 1.0, '[]', '[]', 'SKILL_MASS_HEAL_DAMAGE'),
(112, 'sanctuary', 'SKILL_SANCTUARY_NAME', 1.0, 24.0, 24.0, 'cast', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_SANCTUARY_DESC', '["cooldown"]', '[{"static_effect_id":206}]', '[]', 1.0, 'skill_sanctuary', 1, 1, 1, 0.0, 0.0, 1, 10, 0.6, 0.5, 0.2, 0.2, 24.0, 19.2, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 20, 1.0, 2, '[]', '["heal"]', 'AliveAlly', 'Team', 1.0, '[]', '[]', '[]', 'TargetSelfGlobal', 0.0, 1.0, '[]', '[]', 'SKILL_SANCTUARY_DAMAGE'),
(113, 'mage_attack', 'SKILL_MAGE_ATTACK_NAME', 1.0, 1.8, 1.8, 'attack', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_MAGE_ATTACK_DESC', '["cooldown"]', '[{"static_effect_id":208}]', '[]', 0.0, 'skill_mage_attack', 0, 1, 1, 10.0, 0.0, 1, 10, 0.4, 0.4, 0.2, 0.2, 1.8, 1.8, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 9, 1.0, 1, '[]', '["damage"]', 'Enemy', 'Single', 1.0, '[]', '[]', '[]', 'None', 0.0, 1.0, '[]', '[]', 'SKILL_MAGE_ATTACK_DAMAGE'),
(114, 'fireball', 'SKILL_FIREBALL_NAME', 1.0, 10.0, 10.0, 'cast', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_FIREBALL_DESC', '["cooldown"]', '[{"static_effect_id":204}]', '[]', 1.0, 'skill_fireball', 1, 1, 1, 12.0, 0.0, 1, 10, 0.6, 0.5, 0.2, 0.2, 10.0, 8.0, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 25, 1.6, 2, '[]', '["damage"]', 'Enemy', 'Single', 1.0, '[]', '[431]', '[]', 'TargetEnemy', 0.0, 1.0, '[]', '[]', 'SKILL_FIREBALL_DAMAGE'),
(115, 'frost_nova', 'SKILL_FROST_NOVA_NAME', 1.0, 18.0, 18.0, 'cast', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_FROST_NOVA_DESC', '["cooldown"]', '[{"static_effect_id":208},{"static_effect_id":205}]', '[]', 1.0, 'skill_frost_nova', 1, 1, 1, 6.0, 0.0, 1, 10, 0.6, 0.5, 0.2, 0.2, 18.0, 14.4, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 12, 1.0, 2, '[]', '["damage"]', 'Enemy', 'Team', 1.0, '[]', '[]', '[]', 'TargetSelfGlobal', 0.0, 1.0, '[]', '[]', 'SKILL_FROST_NOVA_DAMAGE'),
(116, 'ignite', 'SKILL_IGNITE_NAME', 1.0, 9.0, 9.0, 'cast', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_IGNITE_DESC', '["cooldown"]', '[{"static_effect_id":207}]', '[]', 1.0, 'skill_ignite', 1, 1, 1, 12.0, 0.0, 1, 10, 0.6, 0.5, 0.2, 0.2, 9.0, 7.2, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 10, 1.0, 2, '[]', '["damage"]', 'Enemy', 'Single', 1.0, '[]', '[431]', '[]', 'TargetEnemy', 0.0, 1.0, '[]', '[]', 'SKILL_IGNITE_DAMAGE'),
(151, 'claw_attack', 'SKILL_CLAW_ATTACK_NAME', 1.0, 1.6, 1.6, 'attack', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_CLAW_ATTACK_DESC', '["cooldown"]', '[{"static_effect_id":201}]', '[]', 0.0, 'skill_claw', 0, 1, 1, 2.0, 0.0, 1, 10, 0.4, 0.4, 0.2, 0.2, 1.6, 1.6, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 6, 1.0, 1, '[]', '["damage"]', 'Enemy', 'Single', 1.0, '[]', '[]', '[]', 'None', 0.0, 1.0, '[]', '[]', 'SKILL_CLAW_ATTACK_DAMAGE'),
(152, 'goblin_arrow', 'SKILL_GOBLIN_ARROW_NAME', 1.0, 1.8, 1.8, 'attack', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_GOBLIN_ARROW_DESC', '["cooldown"]', '[{"static_effect_id":202}]', '[]', 0.0, 'skill_goblin_arrow', 0, 1, 1, 10.0, 0.0, 1, 10, 0.4, 0.4, 0.2, 0.2, 1.8, 1.8, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 5, 1.0, 1, '[]', '["damage"]', 'Enemy', 'Single', 1.0, '[]', '[]', '[]', 'None', 0.0, 1.0, '[]', '[]', 'SKILL_GOBLIN_ARROW_DAMAGE'),
(153, 'chief_smash', 'SKILL_CHIEF_SMASH_NAME', 1.0, 10.0, 10.0, 'attack_special', 0.0, 0.0, 0.0, '[]', 0.0, 'SKILL_CHIEF_SMASH_DESC', '["cooldown"]', '[{"static_effect_id":201},{"static_effect_id":205}]', '[]', 1.0, 'skill_chief_smash', 1, 1, 1, 3.0, 0.0, 1, 10, 0.6, 0.5, 0.2, 0.2, 10.0, 8.0, 0.0, 0.0, 0, 0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, 100.0, 0.0, -1.0, 30, 1.5, 2, '[]', '["damage"]', 'Enemy', 'Single', 1.0, '[]', '[428]', '[]', 'TargetEnemy', 0.0, 1.0, '[]', '[]', 'SKILL_CHIEF_SMASH_DAMAGE');

-- sound_fx (StaticSoundFx)
CREATE TABLE sound_fx (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, sources TEXT, fade_in_time_seconds REAL, fade_out_time_seconds REAL);
INSERT INTO sound_fx (id, name, display_name, sources, fade_in_time_seconds, fade_out_time_seconds) VALUES
(401, 'sfx_button_tap', NULL, '["sfx/ui_button_tap"]', 0.0, 0.0),
(402, 'sfx_back_tap', NULL, '["sfx/ui_back"]', 0.0, 0.0),
(403, 'sfx_close_tap', NULL, '["sfx/ui_close"]', 0.0, 0.0),
(404, 'sfx_nav_tap', NULL, '["sfx/ui_nav"]', 0.0, 0.0),
(405, 'sfx_tab_tap', NULL, '["sfx/ui_tab"]', 0.0, 0.0),
(406, 'sfx_error', NULL, '["sfx/ui_error"]', 0.0, 0.0),
(407, 'sfx_info', NULL, '["sfx/ui_info"]', 0.0, 0.0),
(408, 'sfx_reward_icon', NULL, '["sfx/ui_reward_icon"]', 0.0, 0.0),
(409, 'sfx_open_crate', NULL, '["sfx/ui_open_crate"]', 0.0, 0.0),
(410, 'sfx_duplicate', NULL, '["sfx/ui_duplicate"]', 0.0, 0.0),
(411, 'sfx_ui_music', NULL, '["music/town_theme"]', 1.0, 1.0),
(412, 'sfx_battle_music', NULL, '["music/battle_theme"]', 1.0, 1.0),
(413, 'sfx_pve_win', NULL, '["sfx/jingle_victory"]', 0.0, 0.0),
(414, 'sfx_pve_lose', NULL, '["sfx/jingle_defeat"]', 0.0, 0.0),
(415, 'sfx_pvp_win', NULL, '["sfx/jingle_pvp_victory"]', 0.0, 0.0),
(416, 'sfx_pvp_lose', NULL, '["sfx/jingle_pvp_defeat"]', 0.0, 0.0),
(417, 'sfx_gold', NULL, '["sfx/ui_gold"]', 0.0, 0.0),
(418, 'sfx_chest', NULL, '["sfx/ui_chest"]', 0.0, 0.0),
(419, 'sfx_enhance_success', NULL, '["sfx/ui_enhance"]', 0.0, 0.0),
(420, 'sfx_evolve_success', NULL, '["sfx/ui_evolve"]', 0.0, 0.0),
(421, 'sfx_equip_change', NULL, '["sfx/ui_equip"]', 0.0, 0.0),
(422, 'sfx_add_material', NULL, '["sfx/ui_add_material"]', 0.0, 0.0),
(423, 'sfx_remove_material', NULL, '["sfx/ui_remove_material"]', 0.0, 0.0),
(424, 'sfx_town_object_tap', NULL, '["sfx/ui_town_tap"]', 0.0, 0.0),
(425, 'sfx_map_tap', NULL, '["sfx/ui_map_tap"]', 0.0, 0.0),
(426, 'sfx_grid_tap', NULL, '["sfx/ui_grid_tap"]', 0.0, 0.0),
(427, 'sfx_buy_store_item', NULL, '["sfx/ui_buy"]', 0.0, 0.0),
(428, 'sfx_sword_hit', NULL, '["sfx/sword_hit"]', 0.0, 0.0),
(429, 'sfx_bow_shot', NULL, '["sfx/bow_shot"]', 0.0, 0.0),
(430, 'sfx_heal', NULL, '["sfx/heal"]', 0.0, 0.0),
(431, 'sfx_fireball', NULL, '["sfx/fireball"]', 0.0, 0.0),
(432, 'sfx_monster_death', NULL, '["sfx/monster_death"]', 0.0, 0.0),
(433, 'sfx_chat_tap', NULL, '["sfx/ui_chat"]', 0.0, 0.0),
(434, 'sfx_harvester_start', NULL, '["sfx/ui_harvester_start"]', 0.0, 0.0);

-- tutorial (StaticTutorial)
CREATE TABLE tutorial (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, type INTEGER, target_gameobject_name TEXT, target_offset TEXT, radius REAL, block_input INTEGER, text TEXT, text_offset TEXT, text_box_anchor TEXT, arrow_direction TEXT, arrow_offset TEXT, prereq_type TEXT, prereq_id INTEGER, prereq_conditions TEXT, skip_if_complete INTEGER, once_per_session INTEGER, completion_delay_seconds REAL, is_last_step INTEGER, reset_step INTEGER, reset_step_chain TEXT);

-- visual_fx (StaticVisualFx)
CREATE TABLE visual_fx (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, emitters TEXT, location TEXT, bone_list TEXT, end_location TEXT, end_location_bone_list TEXT, offset TEXT, respect_character_radius INTEGER, author_radius REAL, beam_duration_seconds REAL, fade_time_seconds REAL, camera_shake_radius REAL, camera_shake_duration_seconds REAL, follows_character INTEGER);
INSERT INTO visual_fx (id, name, display_name, emitters, location, bone_list, end_location, end_location_bone_list, offset, respect_character_radius, author_radius, beam_duration_seconds, fade_time_seconds, camera_shake_radius, camera_shake_duration_seconds, follows_character) VALUES
(301, 'fx_sword_slash', NULL, '["vfx/sword_slash"]', 'CasterPosition', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 0, 1.0, 0.0, 0.3, 0.0, 0.0, 0),
(302, 'fx_arrow', NULL, '["vfx/arrow"]', 'CasterBulletOrigin', '[]', 'TargetCenterPosition', '[]', '{"x":0,"y":0,"z":0}', 0, 1.0, 0.0, 0.3, 0.0, 0.0, 0),
(303, 'fx_heal_glow', NULL, '["vfx/heal_glow"]', 'TargetPosition', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 1, 1.0, 0.0, 0.3, 0.0, 0.0, 1),
(304, 'fx_fireball', NULL, '["vfx/fireball"]', 'CasterBulletOrigin', '[]', 'TargetCenterPosition', '[]', '{"x":0,"y":0,"z":0}', 0, 1.0, 0.0, 0.3, 0.0, 0.0, 0),
(305, 'fx_fire_impact', NULL, '["vfx/fire_impact"]', 'TargetPosition', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 1, 1.0, 0.0, 0.3, 4.0, 0.2, 0),
(306, 'fx_shield_bubble', NULL, '["vfx/shield_bubble"]', 'TargetCenterPosition', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 1, 1.0, 0.0, 0.3, 0.0, 0.0, 1),
(307, 'fx_hit_spark', NULL, '["vfx/hit_spark"]', 'TargetCenterPosition', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 1, 1.0, 0.0, 0.3, 0.0, 0.0, 0),
(308, 'fx_stun_stars', NULL, '["vfx/stun_stars"]', 'TargetHeadPosition', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 1, 1.0, 0.0, 0.3, 0.0, 0.0, 1),
(309, 'fx_ui_crate_open', NULL, '["vfx/ui_crate_open"]', 'Center', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 0, 1.0, 0.0, 0.3, 0.0, 0.0, 0),
(310, 'fx_ui_duplicate', NULL, '["vfx/ui_duplicate_burst"]', 'Center', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 0, 1.0, 0.0, 0.3, 0.0, 0.0, 0),
(311, 'fx_ui_gold_trail', NULL, '["vfx/ui_gold_trail"]', 'Center', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 0, 1.0, 0.0, 0.3, 0.0, 0.0, 0),
(312, 'fx_ui_gold_hit', NULL, '["vfx/ui_gold_hit"]', 'Center', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 0, 1.0, 0.0, 0.3, 0.0, 0.0, 0),
(313, 'fx_ui_chest_trail', NULL, '["vfx/ui_chest_trail"]', 'Center', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 0, 1.0, 0.0, 0.3, 0.0, 0.0, 0),
(314, 'fx_ui_chest_hit', NULL, '["vfx/ui_chest_hit"]', 'Center', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 0, 1.0, 0.0, 0.3, 0.0, 0.0, 0),
(315, 'fx_tap_ground', NULL, '["vfx/tap_ground"]', 'TargetPosition', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 1, 1.0, 0.0, 0.3, 0.0, 0.0, 0),
(316, 'fx_tap_enemy', NULL, '["vfx/tap_enemy"]', 'TargetPosition', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 1, 1.0, 0.0, 0.3, 0.0, 0.0, 0),
(317, 'fx_tap_ally', NULL, '["vfx/tap_ally"]', 'TargetPosition', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 1, 1.0, 0.0, 0.3, 0.0, 0.0, 0),
(318, 'fx_target_enemy_ring', NULL, '["vfx/target_ring_red"]', 'TargetPosition', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 1, 1.0, 0.0, 0.3, 0.0, 0.0, 1),
(319, 'fx_target_ally_ring', NULL, '["vfx/target_ring_green"]', 'TargetPosition', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 1, 1.0, 0.0, 0.3, 0.0, 0.0, 1),
(320, 'fx_character_selected', NULL, '["vfx/character_selected"]', 'CasterPosition', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 0, 1.0, 0.0, 0.3, 0.0, 0.0, 1),
(321, 'fx_blob_shadow', NULL, '["vfx/blob_shadow"]', 'CasterPosition', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 0, 1.0, 0.0, 0.3, 0.0, 0.0, 1),
(322, 'fx_equip_change', NULL, '["vfx/equip_change"]', 'CasterCenterPosition', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 0, 1.0, 0.0, 0.3, 0.0, 0.0, 1),
(323, 'fx_ui_daily_claim', NULL, '["vfx/ui_daily_claim"]', 'Center', '[]', 'Undefined', '[]', '{"x":0,"y":0,"z":0}', 0, 1.0, 0.0, 0.3, 0.0, 0.0, 0);

-- event (StaticEvent)
CREATE TABLE event (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, tag TEXT, start_time INTEGER, end_time INTEGER, recurrence_seconds INTEGER);

-- game_prop (StaticGamePropEntry)
CREATE TABLE game_prop (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, value TEXT);
INSERT INTO game_prop (id, name, display_name, value) VALUES
(1, 'add_enhance_material_sfx', NULL, '422'),
(2, 'android_fps_minimum', NULL, '20'),
(3, 'android_profiler_duration_seconds', NULL, '10'),
(4, 'android_profiler_updates_per_second', NULL, '2'),
(5, 'animation_cross_fade_length', NULL, '0.2'),
(6, 'appirater_always_show', NULL, '0'),
(7, 'appirater_app_id', NULL, '0'),
(8, 'appirater_days_until_prompt', NULL, '3'),
(9, 'appirater_enabled', NULL, '0'),
(10, 'appirater_time_before_reminding', NULL, '2'),
(11, 'appirater_uses_until_prompt', NULL, '10'),
(12, 'async_max_concurrent_asset_loads', NULL, '2'),
(13, 'async_max_concurrent_asset_loads_dungeon_preload', NULL, '4'),
(14, 'auto_battle_start_delay_seconds', NULL, '1'),
(15, 'auto_dungeon_overlay_during_tutorial', NULL, '0'),
(16, 'back_button_tap_sfx', NULL, '402'),
(17, 'battle_character_selected_vfx', NULL, '320'),
(18, 'battle_complete_linger_seconds', NULL, '2'),
(19, 'battle_music_sfx', NULL, '412'),
(20, 'battle_target_frame_rate_high', NULL, '60'),
(21, 'battle_target_frame_rate_low', NULL, '30'),
(22, 'button_tap_sfx', NULL, '401'),
(23, 'buy_item_gold_sfx', NULL, '417'),
(24, 'buy_store_item_sfx', NULL, '427'),
(25, 'castle_world_bottom_left_x', NULL, '-60'),
(26, 'castle_world_bottom_left_z', NULL, '-40'),
(27, 'castle_world_camera_zoom_default_end', NULL, '30'),
(28, 'castle_world_max_zoom', NULL, '50'),
(29, 'castle_world_max_zoom_act', NULL, '40'),
(30, 'castle_world_max_zoom_acts', NULL, '60'),
(31, 'castle_world_min_zoom', NULL, '15'),
(32, 'castle_world_min_zoom_act', NULL, '15'),
(33, 'castle_world_min_zoom_acts', NULL, '30'),
(34, 'castle_world_top_right_x', NULL, '60'),
(35, 'castle_world_top_right_z', NULL, '40'),
(36, 'character_blob_shadow_vfx', NULL, '321'),
(37, 'chat_button_tap_sfx', NULL, '433'),
(38, 'chat_enabled', NULL, '0'),
(39, 'chat_max_message_length', NULL, '140'),
(40, 'chat_num_message_history_per_channel', NULL, '50'),
(41, 'chat_seconds_between_messages', NULL, '3'),
(42, 'claim_quest_chest_sfx', NULL, '418'),
(43, 'claim_quest_gold_sfx', NULL, '417'),
(44, 'close_button_tap_sfx', NULL, '403'),
(45, 'death_fade_seconds', NULL, '1'),
(46, 'death_linger_seconds', NULL, '1.5'),
(47, 'default_follow_battle_cam_zoom', NULL, '12'),
(48, 'default_static_battle_cam_zoom', NULL, '14'),
(49, 'difficulty_arrow_tap_sfx', NULL, '426'),
(50, 'disable_guild_store', NULL, '0'),
(51, 'disable_iap', NULL, '0'),
(52, 'disable_tutorial', NULL, '0'),
(53, 'drag_threshold_delta', NULL, '10'),
(54, 'dungeon_act_tap_sfx', NULL, '425'),
(55, 'dungeon_goal_select_sfx', NULL, '426'),
(56, 'dungeon_marker_tap_sfx', NULL, '425'),
(57, 'earn_chest_bob_duration_seconds', NULL, '0.4'),
(58, 'earn_chest_common_fx', NULL, '313'),
(59, 'earn_chest_common_hit_fx', NULL, '314'),
(60, 'earn_chest_common_hit_sfx', NULL, '418'),
(61, 'earn_chest_epic_fx', NULL, '313'),
(62, 'earn_chest_epic_hit_fx', NULL, '314'),
(63, 'earn_chest_epic_hit_sfx', NULL, '418'),
(64, 'earn_chest_legendary_fx', NULL, '313'),
(65, 'earn_chest_legendary_hit_fx', NULL, '314'),
(66, 'earn_chest_legendary_hit_sfx', NULL, '418'),
(67, 'earn_chest_multi_delay_seconds', NULL, '0.15'),
(68, 'earn_chest_rare_fx', NULL, '313'),
(69, 'earn_chest_rare_hit_fx', NULL, '314'),
(70, 'earn_chest_rare_hit_sfx', NULL, '418'),
(71, 'earn_chest_spawn_range', NULL, '80'),
(72, 'earn_chest_spawn_speed', NULL, '300'),
(73, 'earn_chest_uncommon_fx', NULL, '313'),
(74, 'earn_chest_uncommon_hit_fx', NULL, '314'),
(75, 'earn_chest_uncommon_hit_sfx', NULL, '418'),
(76, 'earn_gold_bob_duration_seconds', NULL, '0.3'),
(77, 'earn_gold_fx', NULL, '311'),
(78, 'earn_gold_hit_fx', NULL, '312'),
(79, 'earn_gold_hit_sfx', NULL, '417'),
(80, 'earn_gold_proj_per_chest', NULL, '3'),
(81, 'earn_gold_proj_per_gold', NULL, '10'),
(82, 'earn_gold_spawn_range', NULL, '60'),
(83, 'earn_gold_spawn_speed', NULL, '300'),
(84, 'earn_proj_speed', NULL, '900'),
(85, 'enable_battle_replays', NULL, '0'),
(86, 'enable_battle_tap_auto_attack', NULL, '1'),
(87, 'enable_battle_tap_move', NULL, '1'),
(88, 'enable_koh', NULL, '1'),
(89, 'enable_personal_raid_boss', NULL, '1'),
(90, 'enable_speed_up_auto_battle', NULL, '1'),
(91, 'enable_tutorial_auto_dungeon_load', NULL, '0'),
(92, 'enable_vip', NULL, '0'),
(93, 'energy_refill_cost', NULL, '20'),
(94, 'energy_regen_per_minute', NULL, '0.2'),
(95, 'enhance_success_sfx', NULL, '419'),
(96, 'enhanced_equipment_cost_scalar', NULL, '1'),
(97, 'equip_change_fx', NULL, '322'),
(98, 'equip_change_sfx', NULL, '421'),
(99, 'error_sfx', NULL, '406'),
(100, 'evolve_success_sfx', NULL, '420'),
(101, 'final_recommended_dungeon_id', NULL, '5004'),
(102, 'future_limited_dungeon_display_time_hours', NULL, '48'),
(103, 'gravity', NULL, '-9.8'),
(104, 'harvester_claim_vfx_duration_seconds', NULL, '1.5'),
(105, 'harvester_min_level', NULL, '8'),
(106, 'harvester_mine_tap_sfx', NULL, '425'),
(107, 'harvester_world_bottom_left_x', NULL, '-60'),
(108, 'harvester_world_bottom_left_z', NULL, '-40'),
(109, 'harvester_world_camera_zoom_default_end', NULL, '30'),
(110, 'harvester_world_camera_zoom_default_start', NULL, '40'),
(111, 'harvester_world_max_zoom', NULL, '50'),
(112, 'harvester_world_min_zoom', NULL, '15'),
(113, 'harvester_world_top_right_x', NULL, '60'),
(114, 'harvester_world_top_right_z', NULL, '40'),
(115, 'hero_select_cam_transition_length_seconds', NULL, '0.6'),
(116, 'heroes_cam_transition_length_seconds', NULL, '0.8'),
(117, 'hide_koh_if_below_min_level', NULL, '1'),
(118, 'hide_personal_boss_if_below_min_level', NULL, '1'),
(119, 'home_cam_transition_length_seconds', NULL, '0.8'),
(120, 'info_button_sfx', NULL, '407'),
(121, 'inventory_grid_tap_sfx', NULL, '426'),
(122, 'koh_castle_min_level', NULL, '12'),
(123, 'koh_castles_ping_frequency_seconds', NULL, '30'),
(124, 'koh_energy_refill_cost', NULL, '30'),
(125, 'koh_energy_regen_per_minute', NULL, '0.05'),
(126, 'koh_rewards_ping_frequency_seconds', NULL, '60'),
(127, 'leaderboard_ping_frequency_seconds', NULL, '60'),
(128, 'limited_pve_min_level', NULL, '6'),
(129, 'limited_world_bottom_left_x', NULL, '-60'),
(130, 'limited_world_bottom_left_z', NULL, '-40'),
(131, 'limited_world_camera_zoom_default_end', NULL, '30'),
(132, 'limited_world_camera_zoom_default_start', NULL, '40'),
(133, 'limited_world_max_zoom', NULL, '50'),
(134, 'limited_world_min_zoom', NULL, '15'),
(135, 'limited_world_top_right_x', NULL, '60'),
(136, 'limited_world_top_right_z', NULL, '40'),
(137, 'local_notifications_per_day', NULL, '2'),
(138, 'local_notifications_schedule_out_days', NULL, '3'),
(139, 'localization_enabled', NULL, '0'),
(140, 'map_dot_tap_sfx', NULL, '425'),
(141, 'max_hard_currency_slider_amount', NULL, '99'),
(142, 'max_log_queue_count', NULL, '50'),
(143, 'max_log_queue_seconds', NULL, '30'),
(144, 'max_num_game_center_link_prompts', NULL, '1'),
(145, 'nav_tap_sfx', NULL, '404'),
(146, 'pause_battle_for_skill', NULL, '1'),
(147, 'personal_raid_boss_min_level', NULL, '9'),
(148, 'pinch_threshold_delta', NULL, '10'),
(149, 'preload_pool_instance_cap', NULL, '4'),
(150, 'pve_lose_sfx', NULL, '414'),
(151, 'pve_win_sfx', NULL, '413'),
(152, 'pve_world_bottom_left_x', NULL, '-60'),
(153, 'pve_world_bottom_left_z', NULL, '-40'),
(154, 'pve_world_top_right_x', NULL, '60'),
(155, 'pve_world_top_right_z', NULL, '40'),
(156, 'pvp_lose_sfx', NULL, '416'),
(157, 'pvp_min_level', NULL, '5'),
(158, 'pvp_reports_ping_frequency_seconds', NULL, '60'),
(159, 'pvp_win_sfx', NULL, '415'),
(160, 'raid_boss_energy_refill_cost', NULL, '30'),
(161, 'raid_boss_energy_regen_per_minute', NULL, '0.05'),
(162, 'raid_boss_marker_tap_sfx', NULL, '425'),
(163, 'raid_boss_min_level', NULL, '10'),
(164, 'raidboss_max_preload_battle_count', NULL, '3'),
(165, 'raidboss_world_bottom_left_x', NULL, '-60'),
(166, 'raidboss_world_bottom_left_z', NULL, '-40'),
(167, 'raidboss_world_camera_zoom_default_end', NULL, '30'),
(168, 'raidboss_world_camera_zoom_default_start', NULL, '40'),
(169, 'raidboss_world_max_zoom', NULL, '50'),
(170, 'raidboss_world_min_zoom', NULL, '15'),
(171, 'raidboss_world_top_right_x', NULL, '60'),
(172, 'raidboss_world_top_right_z', NULL, '40'),
(173, 'remove_enhance_material_sfx', NULL, '423'),
(174, 'request_local_notifications', NULL, '1'),
(175, 'reset', NULL, '0'),
(176, 'reward_crate_duration_seconds', NULL, '1.2'),
(177, 'reward_crate_fx_seconds', NULL, '0.8'),
(178, 'reward_currency_tick_duration_seconds', NULL, '1'),
(179, 'reward_duplicate_floaty_delay_seconds', NULL, '0.3'),
(180, 'reward_duplicate_fx', NULL, '310'),
(181, 'reward_duplicate_fx_duration_seconds', NULL, '1'),
(182, 'reward_duplicate_seconds', NULL, '1.5'),
(183, 'reward_duplicate_sfx', NULL, '410'),
(184, 'reward_icon_sfx', NULL, '408'),
(185, 'reward_open_crate_fx', NULL, '309'),
(186, 'reward_open_crate_sfx', NULL, '409'),
(187, 'seconds_between_gold_proj', NULL, '0'),
(188, 'sell_item_gold_sfx', NULL, '417'),
(189, 'spirit_refill_cost', NULL, '20'),
(190, 'spirit_regen_per_minute', NULL, '0.05'),
(191, 'stamina_refill_cost', NULL, '20'),
(192, 'stamina_regen_per_minute', NULL, '0.1'),
(193, 'start_harvester_sfx', NULL, '434'),
(194, 'sync_max_concurrent_asset_loads', NULL, '8'),
(195, 'tab_tap_sfx', NULL, '405'),
(196, 'tap_and_hold_acceleration', NULL, '1.5'),
(197, 'tap_and_hold_delay_seconds', NULL, '0.5'),
(198, 'tap_and_hold_max_speed', NULL, '20'),
(199, 'tap_and_hold_repeat_seconds', NULL, '0.1'),
(200, 'tap_radius_yards', NULL, '1.5'),
(201, 'tap_threshold_seconds', NULL, '0.3'),
(202, 'tap_vfx_ally_skill_target', NULL, '317'),
(203, 'tap_vfx_aoe', NULL, '316'),
(204, 'tap_vfx_auto_attack', NULL, '316'),
(205, 'tap_vfx_enemy_skill_target', NULL, '316'),
(206, 'tap_vfx_ground', NULL, '315'),
(207, 'target_ally_fx', NULL, '319'),
(208, 'target_ally_selected_fx', NULL, '319'),
(209, 'target_enemy_fx', NULL, '318'),
(210, 'target_enemy_selected_fx', NULL, '318'),
(211, 'town_camera_drag_threshold', NULL, '8'),
(212, 'town_camera_inertia_grace_frames', NULL, '3'),
(213, 'town_camera_inertia_history_duration', NULL, '0.1'),
(214, 'town_camera_inertia_length', NULL, '0.5'),
(215, 'town_camera_inertia_velocity_multiplier', NULL, '1'),
(216, 'town_camera_rubberband_duration_seconds', NULL, '0.3'),
(217, 'town_camera_rubberband_units', NULL, '4'),
(218, 'town_node_fade_in_delay', NULL, '0.2'),
(219, 'town_node_fade_in_time', NULL, '0.3'),
(220, 'town_node_fade_out_time', NULL, '0.2'),
(221, 'town_object_tap_sfx', NULL, '424'),
(222, 'tutorial_find_target_max_seconds', NULL, '10'),
(223, 'tutorial_first_dungeon', NULL, '5001'),
(224, 'tutorial_max_player_level', NULL, '2'),
(225, 'tutorial_should_reset_on_version_mismatch', NULL, '0'),
(226, 'tutorial_version', NULL, '1'),
(227, 'ui_music_sfx', NULL, '411'),
(228, 'ui_target_frame_rate_high', NULL, '60'),
(229, 'ui_target_frame_rate_low', NULL, '30'),
(230, 'upgrade_warning_threshold', NULL, '0.8'),
(231, 'vip_xp_store_item_id', NULL, '0'),
(232, 'wait_for_character_death_timeout_seconds', NULL, '5'),
(233, 'world_map_autopan_vertical_offset', NULL, '4'),
(234, 'world_map_camera_drag_threshold', NULL, '8'),
(235, 'world_map_camera_inertia_grace_frames', NULL, '3'),
(236, 'world_map_camera_inertia_history_duration', NULL, '0.1'),
(237, 'world_map_camera_inertia_length', NULL, '0.5'),
(238, 'world_map_camera_inertia_velocity_multiplier', NULL, '1'),
(239, 'world_map_camera_rubberband_duration_seconds', NULL, '0.3'),
(240, 'world_map_camera_transition_duration', NULL, '0.8'),
(241, 'world_map_camera_zoom_act_default_end', NULL, '30'),
(242, 'world_map_camera_zoom_acts_default_end', NULL, '45'),
(243, 'world_map_camera_zoom_max', NULL, '50'),
(244, 'world_map_camera_zoom_max_act', NULL, '40'),
(245, 'world_map_camera_zoom_max_acts', NULL, '60'),
(246, 'world_map_camera_zoom_min', NULL, '15'),
(247, 'world_map_camera_zoom_min_act', NULL, '15'),
(248, 'world_map_camera_zoom_min_acts', NULL, '30'),
(249, 'world_map_castle_intro_num_sessions', NULL, '1'),
(250, 'world_map_castle_intro_per_session', NULL, '1'),
(251, 'world_map_castle_orthographic_size_for_marker', NULL, '20'),
(252, 'world_map_harvester_intro_num_sessions', NULL, '1'),
(253, 'world_map_harvester_intro_per_session', NULL, '1'),
(254, 'world_map_harvester_orthographic_size_for_marker', NULL, '20'),
(255, 'world_map_limited_intro_num_sessions', NULL, '1'),
(256, 'world_map_limited_intro_per_session', NULL, '1'),
(257, 'world_map_limited_orthographic_size_for_marker', NULL, '20'),
(258, 'world_map_normal_orthographic_size_for_marker', NULL, '20'),
(259, 'world_map_normal_rubberband_units', NULL, '4'),
(260, 'world_map_raid_boss_intro_num_sessions', NULL, '1'),
(261, 'world_map_raid_boss_intro_per_session', NULL, '1'),
(262, 'world_map_raidboss_orthographic_size_for_marker', NULL, '20'),
(263, 'player_xp_item_id', NULL, '2010'),
(264, 'loot_chest_id', NULL, '2003');

-- localization (StaticLocalization)
CREATE TABLE localization (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, "key" TEXT, value TEXT);
INSERT INTO localization (id, name, display_name, "key", value) VALUES
(1, 'act_1_name', NULL, 'ACT_1_NAME', 'Act 1: The Goblin Woods'),
(2, 'affix_burn_desc', NULL, 'AFFIX_BURN_DESC', 'Takes {0} fire damage over time.'),
(3, 'affix_burn_name', NULL, 'AFFIX_BURN_NAME', 'Burning'),
(4, 'affix_shield_desc', NULL, 'AFFIX_SHIELD_DESC', 'Absorbs {0} damage.'),
(5, 'affix_shield_name', NULL, 'AFFIX_SHIELD_NAME', 'Shield'),
(6, 'affix_stun_desc', NULL, 'AFFIX_STUN_DESC', 'Cannot act for a moment (level {0}).'),
(7, 'affix_stun_name', NULL, 'AFFIX_STUN_NAME', 'Stunned'),
(8, 'app_quit_prompt', NULL, 'APP_QUIT_PROMPT', 'Leave the game?'),
(9, 'cancel_button', NULL, 'CANCEL_BUTTON', 'Cancel'),
(10, 'continue_dungeon_msg', NULL, 'CONTINUE_DUNGEON_MSG', 'You left {0} before the fight was over. Go back in?'),
(11, 'difficulty_normal', NULL, 'DIFFICULTY_NORMAL', 'Normal'),
(12, 'dungeon_chieftains_hall_name', NULL, 'DUNGEON_CHIEFTAINS_HALL_NAME', '{0} Chieftain''s Hall'),
(13, 'dungeon_defeat_text', NULL, 'DUNGEON_DEFEAT_TEXT', 'Your heroes were defeated. Upgrade their equipment and try again.'),
(14, 'dungeon_forest_road_name', NULL, 'DUNGEON_FOREST_ROAD_NAME', '{0} Forest Road'),
(15, 'dungeon_goblin_camp_name', NULL, 'DUNGEON_GOBLIN_CAMP_NAME', '{0} Goblin Camp'),
(16, 'dungeon_tip_1', NULL, 'DUNGEON_TIP_1', 'Tap a hero to use their skill.'),
(17, 'dungeon_tip_2', NULL, 'DUNGEON_TIP_2', 'Heal your heroes before the boss fight.'),
(18, 'dungeon_tip_3', NULL, 'DUNGEON_TIP_3', 'Stronger equipment makes a big difference.'),
(19, 'dungeon_wolf_den_name', NULL, 'DUNGEON_WOLF_DEN_NAME', '{0} Wolf Den'),
(20, 'enhance_match_same_hero', NULL, 'ENHANCE_MATCH_SAME_HERO', 'Same hero bonus'),
(21, 'equip_cleric_circlet_1', NULL, 'EQUIP_CLERIC_CIRCLET_1', 'Plain Circlet'),
(22, 'equip_cleric_circlet_1_plural', NULL, 'EQUIP_CLERIC_CIRCLET_1_PLURAL', 'Plain Circlets'),
(23, 'equip_cleric_circlet_2', NULL, 'EQUIP_CLERIC_CIRCLET_2', 'Blessed Circlet'),
(24, 'equip_cleric_circlet_2_plural', NULL, 'EQUIP_CLERIC_CIRCLET_2_PLURAL', 'Blessed Circlets'),
(25, 'equip_cleric_mace_1', NULL, 'EQUIP_CLERIC_MACE_1', 'Plain Mace'),
(26, 'equip_cleric_mace_1_plural', NULL, 'EQUIP_CLERIC_MACE_1_PLURAL', 'Plain Maces'),
(27, 'equip_cleric_mace_2', NULL, 'EQUIP_CLERIC_MACE_2', 'Blessed Mace'),
(28, 'equip_cleric_mace_2_plural', NULL, 'EQUIP_CLERIC_MACE_2_PLURAL', 'Blessed Maces'),
(29, 'equip_cleric_robe_1', NULL, 'EQUIP_CLERIC_ROBE_1', 'Plain Robe'),
(30, 'equip_cleric_robe_1_plural', NULL, 'EQUIP_CLERIC_ROBE_1_PLURAL', 'Plain Robes'),
(31, 'equip_cleric_robe_2', NULL, 'EQUIP_CLERIC_ROBE_2', 'Blessed Robe'),
(32, 'equip_cleric_robe_2_plural', NULL, 'EQUIP_CLERIC_ROBE_2_PLURAL', 'Blessed Robes'),
(33, 'equip_knight_helm_1', NULL, 'EQUIP_KNIGHT_HELM_1', 'Iron Helm'),
(34, 'equip_knight_helm_1_plural', NULL, 'EQUIP_KNIGHT_HELM_1_PLURAL', 'Iron Helms'),
(35, 'equip_knight_helm_2', NULL, 'EQUIP_KNIGHT_HELM_2', 'Steel Helm'),
(36, 'equip_knight_helm_2_plural', NULL, 'EQUIP_KNIGHT_HELM_2_PLURAL', 'Steel Helms'),
(37, 'equip_knight_plate_1', NULL, 'EQUIP_KNIGHT_PLATE_1', 'Iron Plate Armor'),
(38, 'equip_knight_plate_1_plural', NULL, 'EQUIP_KNIGHT_PLATE_1_PLURAL', 'Iron Plate Armor'),
(39, 'equip_knight_plate_2', NULL, 'EQUIP_KNIGHT_PLATE_2', 'Steel Plate Armor'),
(40, 'equip_knight_plate_2_plural', NULL, 'EQUIP_KNIGHT_PLATE_2_PLURAL', 'Steel Plate Armor'),
(41, 'equip_knight_sword_1', NULL, 'EQUIP_KNIGHT_SWORD_1', 'Iron Sword'),
(42, 'equip_knight_sword_1_plural', NULL, 'EQUIP_KNIGHT_SWORD_1_PLURAL', 'Iron Swords'),
(43, 'equip_knight_sword_2', NULL, 'EQUIP_KNIGHT_SWORD_2', 'Steel Sword'),
(44, 'equip_knight_sword_2_plural', NULL, 'EQUIP_KNIGHT_SWORD_2_PLURAL', 'Steel Swords'),
(45, 'equip_mage_cloak_1', NULL, 'EQUIP_MAGE_CLOAK_1', 'Plain Cloak'),
(46, 'equip_mage_cloak_1_plural', NULL, 'EQUIP_MAGE_CLOAK_1_PLURAL', 'Plain Cloaks'),
(47, 'equip_mage_cloak_2', NULL, 'EQUIP_MAGE_CLOAK_2', 'Blessed Cloak'),
(48, 'equip_mage_cloak_2_plural', NULL, 'EQUIP_MAGE_CLOAK_2_PLURAL', 'Blessed Cloaks'),
(49, 'equip_mage_hat_1', NULL, 'EQUIP_MAGE_HAT_1', 'Plain Hat'),
(50, 'equip_mage_hat_1_plural', NULL, 'EQUIP_MAGE_HAT_1_PLURAL', 'Plain Hats'),
(51, 'equip_mage_hat_2', NULL, 'EQUIP_MAGE_HAT_2', 'Blessed Hat'),
(52, 'equip_mage_hat_2_plural', NULL, 'EQUIP_MAGE_HAT_2_PLURAL', 'Blessed Hats'),
(53, 'equip_mage_staff_1', NULL, 'EQUIP_MAGE_STAFF_1', 'Plain Staff'),
(54, 'equip_mage_staff_1_plural', NULL, 'EQUIP_MAGE_STAFF_1_PLURAL', 'Plain Staffs'),
(55, 'equip_mage_staff_2', NULL, 'EQUIP_MAGE_STAFF_2', 'Blessed Staff'),
(56, 'equip_mage_staff_2_plural', NULL, 'EQUIP_MAGE_STAFF_2_PLURAL', 'Blessed Staffs'),
(57, 'equip_ranger_bow_1', NULL, 'EQUIP_RANGER_BOW_1', 'Iron Bow'),
(58, 'equip_ranger_bow_1_plural', NULL, 'EQUIP_RANGER_BOW_1_PLURAL', 'Iron Bows'),
(59, 'equip_ranger_bow_2', NULL, 'EQUIP_RANGER_BOW_2', 'Steel Bow'),
(60, 'equip_ranger_bow_2_plural', NULL, 'EQUIP_RANGER_BOW_2_PLURAL', 'Steel Bows'),
(61, 'equip_ranger_hood_1', NULL, 'EQUIP_RANGER_HOOD_1', 'Iron Hood'),
(62, 'equip_ranger_hood_1_plural', NULL, 'EQUIP_RANGER_HOOD_1_PLURAL', 'Iron Hoods'),
(63, 'equip_ranger_hood_2', NULL, 'EQUIP_RANGER_HOOD_2', 'Steel Hood'),
(64, 'equip_ranger_hood_2_plural', NULL, 'EQUIP_RANGER_HOOD_2_PLURAL', 'Steel Hoods'),
(65, 'equip_ranger_leather_1', NULL, 'EQUIP_RANGER_LEATHER_1', 'Iron Leather Armor'),
(66, 'equip_ranger_leather_1_plural', NULL, 'EQUIP_RANGER_LEATHER_1_PLURAL', 'Iron Leather Armor'),
(67, 'equip_ranger_leather_2', NULL, 'EQUIP_RANGER_LEATHER_2', 'Steel Leather Armor'),
(68, 'equip_ranger_leather_2_plural', NULL, 'EQUIP_RANGER_LEATHER_2_PLURAL', 'Steel Leather Armor'),
(69, 'error_act_locked_body', NULL, 'ERROR_ACT_LOCKED_BODY', 'Clear the dungeons before it to open this act.'),
(70, 'error_badresponse_body', NULL, 'ERROR_BADRESPONSE_BODY', 'The server sent an answer the game could not read.'),
(71, 'error_badresponse_title', NULL, 'ERROR_BADRESPONSE_TITLE', 'Something went wrong'),
(72, 'error_cannot_upgrade_rank_body', NULL, 'ERROR_CANNOT_UPGRADE_RANK_BODY', 'This rank cannot be raised any further.'),
(73, 'error_cantconnect_body', NULL, 'ERROR_CANTCONNECT_BODY', 'The game server cannot be reached. Check your connection and try again.'),
(74, 'error_cantconnect_title', NULL, 'ERROR_CANTCONNECT_TITLE', 'No connection'),
(75, 'error_enhance_at_max_level_body', NULL, 'ERROR_ENHANCE_AT_MAX_LEVEL_BODY', 'This item is already at its highest level.'),
(76, 'error_enhance_material_depleted_body', NULL, 'ERROR_ENHANCE_MATERIAL_DEPLETED_BODY', 'You have no more of that material.'),
(77, 'error_generic_title', NULL, 'ERROR_GENERIC_TITLE', 'Sorry'),
(78, 'error_goal_not_claimable_body', NULL, 'ERROR_GOAL_NOT_CLAIMABLE_BODY', 'This reward cannot be claimed yet.'),
(79, 'error_guild_item_locked_body', NULL, 'ERROR_GUILD_ITEM_LOCKED_BODY', 'Your guild has not unlocked this item yet.'),
(80, 'error_guild_name_too_short_body', NULL, 'ERROR_GUILD_NAME_TOO_SHORT_BODY', 'That guild name is too short.'),
(81, 'error_guild_request_pending_body', NULL, 'ERROR_GUILD_REQUEST_PENDING_BODY', 'Your request to join is waiting for an answer.'),
(82, 'error_guild_title', NULL, 'ERROR_GUILD_TITLE', 'Guild'),
(83, 'error_harvester_min_level_body', NULL, 'ERROR_HARVESTER_MIN_LEVEL_BODY', 'The mines open at a higher level.'),
(84, 'error_iap_device_not_supported_body', NULL, 'ERROR_IAP_DEVICE_NOT_SUPPORTED_BODY', 'Purchases are not available on this device.'),
(85, 'error_iap_expired_body', NULL, 'ERROR_IAP_EXPIRED_BODY', 'This offer has ended.'),
(86, 'error_iap_product_list_body', NULL, 'ERROR_IAP_PRODUCT_LIST_BODY', 'The store could not be loaded. Try again later.'),
(87, 'error_iap_purchase_failed_body', NULL, 'ERROR_IAP_PURCHASE_FAILED_BODY', 'The purchase did not go through.'),
(88, 'error_invalid_request_body', NULL, 'ERROR_INVALID_REQUEST_BODY', 'That cannot be done right now.'),
(89, 'error_item_expired_body', NULL, 'ERROR_ITEM_EXPIRED_BODY', 'This item has expired.'),
(90, 'error_koh_castle_min_level_body', NULL, 'ERROR_KOH_CASTLE_MIN_LEVEL_BODY', 'Castles open at a higher level.'),
(91, 'error_koh_castle_not_active_body', NULL, 'ERROR_KOH_CASTLE_NOT_ACTIVE_BODY', 'The castles are closed right now.'),
(92, 'error_limited_pve_min_level_body', NULL, 'ERROR_LIMITED_PVE_MIN_LEVEL_BODY', 'Elite dungeons open at a higher level.'),
(93, 'error_locked_title', NULL, 'ERROR_LOCKED_TITLE', 'Locked'),
(94, 'error_loginfailed_title', NULL, 'ERROR_LOGINFAILED_TITLE', 'Sign-in failed'),
(95, 'error_not_enough_energy_body', NULL, 'ERROR_NOT_ENOUGH_ENERGY_BODY', 'You do not have enough energy.'),
(96, 'error_not_enough_guild_restock_body', NULL, 'ERROR_NOT_ENOUGH_GUILD_RESTOCK_BODY', 'Your guild does not have enough supplies.'),
(97, 'error_not_enough_hard_currency_body', NULL, 'ERROR_NOT_ENOUGH_HARD_CURRENCY_BODY', 'You do not have enough gems.'),
(98, 'error_not_enough_personal_guild_body', NULL, 'ERROR_NOT_ENOUGH_PERSONAL_GUILD_BODY', 'You do not have enough guild points.'),
(99, 'error_not_enough_soft_currency_body', NULL, 'ERROR_NOT_ENOUGH_SOFT_CURRENCY_BODY', 'You do not have enough gold.'),
(100, 'error_not_enough_title', NULL, 'ERROR_NOT_ENOUGH_TITLE', 'Not enough'),
(101, 'error_not_in_guild_body', NULL, 'ERROR_NOT_IN_GUILD_BODY', 'Join a guild first.'),
(102, 'error_out_of_attempt_resets_body', NULL, 'ERROR_OUT_OF_ATTEMPT_RESETS_BODY', 'You have no attempt resets left for now.'),
(103, 'error_personal_boss_min_level_body', NULL, 'ERROR_PERSONAL_BOSS_MIN_LEVEL_BODY', 'The boss lair opens at a higher level.'),
(104, 'error_pvp_min_level_body', NULL, 'ERROR_PVP_MIN_LEVEL_BODY', 'The Arena opens at a higher level.'),
(105, 'error_raid_boss_min_level_body', NULL, 'ERROR_RAID_BOSS_MIN_LEVEL_BODY', 'Raid bosses appear at a higher level.'),
(106, 'error_resource_full_body', NULL, 'ERROR_RESOURCE_FULL_BODY', 'That is already full.'),
(107, 'error_store_title', NULL, 'ERROR_STORE_TITLE', 'Store'),
(108, 'get_gems_button', NULL, 'GET_GEMS_BUTTON', 'Get gems'),
(109, 'goal_clear_act_1_desc', NULL, 'GOAL_CLEAR_ACT_1_DESC', 'Defeat the Goblin Chief in Chieftain''s Hall.'),
(110, 'goal_clear_act_1_name', NULL, 'GOAL_CLEAR_ACT_1_NAME', 'Goblin slayer'),
(111, 'goal_clear_act_1_title', NULL, 'GOAL_CLEAR_ACT_1_TITLE', 'Clear Act 1'),
(112, 'goal_daily_chest_desc', NULL, 'GOAL_DAILY_CHEST_DESC', 'Open a free chest every day.'),
(113, 'goal_daily_chest_name', NULL, 'GOAL_DAILY_CHEST_NAME', 'Daily chest'),
(114, 'goal_daily_chest_title', NULL, 'GOAL_DAILY_CHEST_TITLE', 'Daily chest'),
(115, 'goal_daily_energy_desc', NULL, 'GOAL_DAILY_ENERGY_DESC', 'Collect 30 energy every six hours.'),
(116, 'goal_daily_energy_name', NULL, 'GOAL_DAILY_ENERGY_NAME', 'Energy'),
(117, 'goal_daily_energy_title', NULL, 'GOAL_DAILY_ENERGY_TITLE', 'Free energy'),
(118, 'goal_daily_gold_desc', NULL, 'GOAL_DAILY_GOLD_DESC', 'Collect 500 gold every day.'),
(119, 'goal_daily_gold_name', NULL, 'GOAL_DAILY_GOLD_NAME', 'Daily gold'),
(120, 'goal_daily_gold_title', NULL, 'GOAL_DAILY_GOLD_TITLE', 'Daily gold'),
(121, 'goal_upgrade_equipment_desc', NULL, 'GOAL_UPGRADE_EQUIPMENT_DESC', 'Enhance or evolve a piece of equipment today.'),
(122, 'goal_upgrade_equipment_name', NULL, 'GOAL_UPGRADE_EQUIPMENT_NAME', 'Smith'),
(123, 'goal_upgrade_equipment_title', NULL, 'GOAL_UPGRADE_EQUIPMENT_TITLE', 'Upgrade equipment'),
(124, 'goal_win_battles_desc', NULL, 'GOAL_WIN_BATTLES_DESC', 'Win 3 dungeons today.'),
(125, 'goal_win_battles_name', NULL, 'GOAL_WIN_BATTLES_NAME', 'Fighter'),
(126, 'goal_win_battles_title', NULL, 'GOAL_WIN_BATTLES_TITLE', 'Win 3 dungeons'),
(127, 'guild_rank_leader', NULL, 'GUILD_RANK_LEADER', 'Leader'),
(128, 'guild_rank_leader_desc', NULL, 'GUILD_RANK_LEADER_DESC', 'Runs the guild.'),
(129, 'guild_rank_member', NULL, 'GUILD_RANK_MEMBER', 'Member'),
(130, 'guild_rank_member_desc', NULL, 'GUILD_RANK_MEMBER_DESC', 'A member of the guild.'),
(131, 'guild_rank_officer', NULL, 'GUILD_RANK_OFFICER', 'Officer'),
(132, 'guild_rank_officer_desc', NULL, 'GUILD_RANK_OFFICER_DESC', 'Helps run the guild.'),
(133, 'hero_cleric_name', NULL, 'HERO_CLERIC_NAME', 'Cleric'),
(134, 'hero_knight_name', NULL, 'HERO_KNIGHT_NAME', 'Knight'),
(135, 'hero_mage_name', NULL, 'HERO_MAGE_NAME', 'Mage'),
(136, 'hero_ranger_name', NULL, 'HERO_RANGER_NAME', 'Ranger'),
(137, 'how_to_get_dungeons', NULL, 'HOW_TO_GET_DUNGEONS', 'Found in dungeons'),
(138, 'iap_gems_large_name', NULL, 'IAP_GEMS_LARGE_NAME', 'Chest of gems'),
(139, 'iap_gems_small_name', NULL, 'IAP_GEMS_SMALL_NAME', 'Pouch of gems'),
(140, 'info_add_harvester_attempts_body', NULL, 'INFO_ADD_HARVESTER_ATTEMPTS_BODY', 'Buy more mine attempts?'),
(141, 'info_add_personal_boss_attempts_body', NULL, 'INFO_ADD_PERSONAL_BOSS_ATTEMPTS_BODY', 'Buy more boss attempts?'),
(142, 'info_attempts_title', NULL, 'INFO_ATTEMPTS_TITLE', 'Attempts'),
(143, 'info_experience_body', NULL, 'INFO_EXPERIENCE_BODY', 'Win dungeons to earn experience and raise your level.'),
(144, 'info_experience_title', NULL, 'INFO_EXPERIENCE_TITLE', 'Experience'),
(145, 'info_gold_body', NULL, 'INFO_GOLD_BODY', 'Gold buys items and pays for upgrades. Dungeons and daily rewards give gold.'),
(146, 'info_gold_title', NULL, 'INFO_GOLD_TITLE', 'Gold'),
(147, 'info_guild_restock_body', NULL, 'INFO_GUILD_RESTOCK_BODY', 'Supplies your guild has gathered for its store.'),
(148, 'info_guild_restock_title', NULL, 'INFO_GUILD_RESTOCK_TITLE', 'Guild supplies'),
(149, 'info_personal_guild_body', NULL, 'INFO_PERSONAL_GUILD_BODY', 'Points you earn by helping your guild.'),
(150, 'info_personal_guild_title', NULL, 'INFO_PERSONAL_GUILD_TITLE', 'Guild points'),
(151, 'info_power_body', NULL, 'INFO_POWER_BODY', 'The strength of your heroes and their equipment together.'),
(152, 'info_power_title', NULL, 'INFO_POWER_TITLE', 'Power'),
(153, 'info_trophy_body', NULL, 'INFO_TROPHY_BODY', 'Win Arena fights to earn trophies and climb the leagues.'),
(154, 'info_trophy_title', NULL, 'INFO_TROPHY_TITLE', 'Trophies'),
(155, 'item_arcane_dust_desc', NULL, 'ITEM_ARCANE_DUST_DESC', 'Glittering dust that strengthens enhancing and evolving.'),
(156, 'item_arcane_dust_name', NULL, 'ITEM_ARCANE_DUST_NAME', 'Arcane Dust'),
(157, 'item_arcane_dust_plural', NULL, 'ITEM_ARCANE_DUST_PLURAL', 'Arcane Dust'),
(158, 'item_iron_ore_desc', NULL, 'ITEM_IRON_ORE_DESC', 'Common ore used to evolve equipment.'),
(159, 'item_iron_ore_name', NULL, 'ITEM_IRON_ORE_NAME', 'Iron Ore'),
(160, 'item_iron_ore_plural', NULL, 'ITEM_IRON_ORE_PLURAL', 'Iron Ore'),
(161, 'item_player_xp_desc', NULL, 'ITEM_PLAYER_XP_DESC', 'Experience for your level.'),
(162, 'item_player_xp_name', NULL, 'ITEM_PLAYER_XP_NAME', 'Experience'),
(163, 'item_treasure_chest_desc', NULL, 'ITEM_TREASURE_CHEST_DESC', 'Holds gold, gems, materials or a piece of equipment.'),
(164, 'item_treasure_chest_name', NULL, 'ITEM_TREASURE_CHEST_NAME', 'Treasure Chest'),
(165, 'item_treasure_chest_plural', NULL, 'ITEM_TREASURE_CHEST_PLURAL', 'Treasure Chests'),
(166, 'language_english', NULL, 'LANGUAGE_ENGLISH', 'English'),
(167, 'levelup_energy', NULL, 'LEVELUP_ENERGY', 'Energy +{0}'),
(168, 'levelup_maxenergy', NULL, 'LEVELUP_MAXENERGY', 'Max energy +{0}'),
(169, 'levelup_maxspirit', NULL, 'LEVELUP_MAXSPIRIT', 'Max spirit +{0}'),
(170, 'levelup_maxstamina', NULL, 'LEVELUP_MAXSTAMINA', 'Max stamina +{0}'),
(171, 'levelup_spirit', NULL, 'LEVELUP_SPIRIT', 'Spirit +{0}'),
(172, 'levelup_stamina', NULL, 'LEVELUP_STAMINA', 'Stamina +{0}'),
(173, 'loading_data', NULL, 'LOADING_DATA', 'Downloading game data'),
(174, 'loading_dungeon', NULL, 'LOADING_DUNGEON', 'Entering the dungeon'),
(175, 'loading_game', NULL, 'LOADING_GAME', 'Loading the game'),
(176, 'loading_server', NULL, 'LOADING_SERVER', 'Contacting the server'),
(177, 'loot_featured_equipment', NULL, 'LOOT_FEATURED_EQUIPMENT', 'May contain equipment!'),
(178, 'monster_goblin_archer_name', NULL, 'MONSTER_GOBLIN_ARCHER_NAME', 'Goblin Archer'),
(179, 'monster_goblin_chief_name', NULL, 'MONSTER_GOBLIN_CHIEF_NAME', 'Goblin Chief'),
(180, 'monster_goblin_name', NULL, 'MONSTER_GOBLIN_NAME', 'Goblin'),
(181, 'monster_wolf_name', NULL, 'MONSTER_WOLF_NAME', 'Wolf'),
(182, 'more_in', NULL, 'MORE_IN', 'More in'),
(183, 'news_welcome_desc', NULL, 'NEWS_WELCOME_DESC', 'The goblins are gathering in the woods. Collect your daily rewards and lead your heroes into Act 1.'),
(184, 'news_welcome_title', NULL, 'NEWS_WELCOME_TITLE', 'Welcome, hero!'),
(185, 'notify_energy_full', NULL, 'NOTIFY_ENERGY_FULL', 'Your energy is full. Your heroes are ready!'),
(186, 'ok_button', NULL, 'OK_BUTTON', 'OK'),
(187, 'pvp_fake_player_1', NULL, 'PVP_FAKE_PLAYER_1', 'Sparring Partner'),
(188, 'pvp_fake_player_2', NULL, 'PVP_FAKE_PLAYER_2', 'Veteran Duelist'),
(189, 'pvp_league_bronze', NULL, 'PVP_LEAGUE_BRONZE', 'Bronze League'),
(190, 'pvp_league_gold', NULL, 'PVP_LEAGUE_GOLD', 'Gold League'),
(191, 'pvp_league_silver', NULL, 'PVP_LEAGUE_SILVER', 'Silver League'),
(192, 'rarity_common', NULL, 'RARITY_COMMON', 'Common'),
(193, 'rarity_epic', NULL, 'RARITY_EPIC', 'Epic'),
(194, 'rarity_legendary', NULL, 'RARITY_LEGENDARY', 'Legendary'),
(195, 'rarity_rare', NULL, 'RARITY_RARE', 'Rare'),
(196, 'rarity_uncommon', NULL, 'RARITY_UNCOMMON', 'Uncommon'),
(197, 'refill_energy_desc', NULL, 'REFILL_ENERGY_DESC', 'Refill your energy to {0}?'),
(198, 'refill_energy_header', NULL, 'REFILL_ENERGY_HEADER', 'Refill energy'),
(199, 'refill_energy_header_err', NULL, 'REFILL_ENERGY_HEADER_ERR', 'Not enough energy'),
(200, 'refill_kohenergy_desc', NULL, 'REFILL_KOHENERGY_DESC', 'Refill your castle energy to {0}?'),
(201, 'refill_kohenergy_header', NULL, 'REFILL_KOHENERGY_HEADER', 'Refill castle energy'),
(202, 'refill_kohenergy_header_err', NULL, 'REFILL_KOHENERGY_HEADER_ERR', 'Not enough castle energy'),
(203, 'refill_raidboss_desc', NULL, 'REFILL_RAIDBOSS_DESC', 'Refill your raid energy to {0}?'),
(204, 'refill_raidboss_header', NULL, 'REFILL_RAIDBOSS_HEADER', 'Refill raid energy'),
(205, 'refill_raidboss_header_err', NULL, 'REFILL_RAIDBOSS_HEADER_ERR', 'Not enough raid energy'),
(206, 'refill_spirit_desc', NULL, 'REFILL_SPIRIT_DESC', 'Refill your spirit to {0}?'),
(207, 'refill_spirit_header', NULL, 'REFILL_SPIRIT_HEADER', 'Refill spirit'),
(208, 'refill_spirit_header_err', NULL, 'REFILL_SPIRIT_HEADER_ERR', 'Not enough spirit'),
(209, 'refill_stamina_desc', NULL, 'REFILL_STAMINA_DESC', 'Refill your stamina to {0}?'),
(210, 'refill_stamina_header', NULL, 'REFILL_STAMINA_HEADER', 'Refill stamina'),
(211, 'refill_stamina_header_err', NULL, 'REFILL_STAMINA_HEADER_ERR', 'Not enough stamina'),
(212, 'retry_button', NULL, 'RETRY_BUTTON', 'Retry'),
(213, 'reward_defeat_title', NULL, 'REWARD_DEFEAT_TITLE', 'Defeat'),
(214, 'skill_chief_smash_damage', NULL, 'SKILL_CHIEF_SMASH_DAMAGE', 'Damage'),
(215, 'skill_chief_smash_desc', NULL, 'SKILL_CHIEF_SMASH_DESC', 'A crushing blow that stuns. Cooldown {0} s.'),
(216, 'skill_chief_smash_name', NULL, 'SKILL_CHIEF_SMASH_NAME', 'Smash'),
(217, 'skill_claw_attack_damage', NULL, 'SKILL_CLAW_ATTACK_DAMAGE', 'Damage'),
(218, 'skill_claw_attack_desc', NULL, 'SKILL_CLAW_ATTACK_DESC', 'A savage swipe.'),
(219, 'skill_claw_attack_name', NULL, 'SKILL_CLAW_ATTACK_NAME', 'Claw'),
(220, 'skill_cleave_damage', NULL, 'SKILL_CLEAVE_DAMAGE', 'Damage'),
(221, 'skill_cleave_desc', NULL, 'SKILL_CLEAVE_DESC', 'Hits every enemy. Cooldown {0} s.'),
(222, 'skill_cleave_name', NULL, 'SKILL_CLEAVE_NAME', 'Cleave'),
(223, 'skill_cleric_attack_damage', NULL, 'SKILL_CLERIC_ATTACK_DAMAGE', 'Damage'),
(224, 'skill_cleric_attack_desc', NULL, 'SKILL_CLERIC_ATTACK_DESC', 'Strikes an enemy with holy light.'),
(225, 'skill_cleric_attack_name', NULL, 'SKILL_CLERIC_ATTACK_NAME', 'Smite'),
(226, 'skill_fireball_damage', NULL, 'SKILL_FIREBALL_DAMAGE', 'Damage'),
(227, 'skill_fireball_desc', NULL, 'SKILL_FIREBALL_DESC', 'Explodes on its target and burns those nearby. Cooldown {0} s.'),
(228, 'skill_fireball_name', NULL, 'SKILL_FIREBALL_NAME', 'Fireball'),
(229, 'skill_fire_arrow_damage', NULL, 'SKILL_FIRE_ARROW_DAMAGE', 'Damage'),
(230, 'skill_fire_arrow_desc', NULL, 'SKILL_FIRE_ARROW_DESC', 'An arrow that sets its target on fire. Cooldown {0} s.'),
(231, 'skill_fire_arrow_name', NULL, 'SKILL_FIRE_ARROW_NAME', 'Fire Arrow'),
(232, 'skill_frost_nova_damage', NULL, 'SKILL_FROST_NOVA_DAMAGE', 'Damage'),
(233, 'skill_frost_nova_desc', NULL, 'SKILL_FROST_NOVA_DESC', 'Freezes every enemy in place. Cooldown {0} s.'),
(234, 'skill_frost_nova_name', NULL, 'SKILL_FROST_NOVA_NAME', 'Frost Nova'),
(235, 'skill_goblin_arrow_damage', NULL, 'SKILL_GOBLIN_ARROW_DAMAGE', 'Damage'),
(236, 'skill_goblin_arrow_desc', NULL, 'SKILL_GOBLIN_ARROW_DESC', 'A badly made arrow.'),
(237, 'skill_goblin_arrow_name', NULL, 'SKILL_GOBLIN_ARROW_NAME', 'Crude Arrow'),
(238, 'skill_guardian_damage', NULL, 'SKILL_GUARDIAN_DAMAGE', 'Shield'),
(239, 'skill_guardian_desc', NULL, 'SKILL_GUARDIAN_DESC', 'Raises a shield that absorbs damage. Cooldown {0} s.'),
(240, 'skill_guardian_name', NULL, 'SKILL_GUARDIAN_NAME', 'Guardian'),
(241, 'skill_heal_damage', NULL, 'SKILL_HEAL_DAMAGE', 'Healing'),
(242, 'skill_heal_desc', NULL, 'SKILL_HEAL_DESC', 'Heals one ally. Cooldown {0} s.'),
(243, 'skill_heal_name', NULL, 'SKILL_HEAL_NAME', 'Heal'),
(244, 'skill_ignite_damage', NULL, 'SKILL_IGNITE_DAMAGE', 'Damage'),
(245, 'skill_ignite_desc', NULL, 'SKILL_IGNITE_DESC', 'Sets an enemy on fire. Cooldown {0} s.'),
(246, 'skill_ignite_name', NULL, 'SKILL_IGNITE_NAME', 'Ignite'),
(247, 'skill_knight_attack_damage', NULL, 'SKILL_KNIGHT_ATTACK_DAMAGE', 'Damage'),
(248, 'skill_knight_attack_desc', NULL, 'SKILL_KNIGHT_ATTACK_DESC', 'Strikes the nearest enemy.'),
(249, 'skill_knight_attack_name', NULL, 'SKILL_KNIGHT_ATTACK_NAME', 'Sword Strike'),
(250, 'skill_mage_attack_damage', NULL, 'SKILL_MAGE_ATTACK_DAMAGE', 'Damage'),
(251, 'skill_mage_attack_desc', NULL, 'SKILL_MAGE_ATTACK_DESC', 'Hurls a bolt at an enemy.'),
(252, 'skill_mage_attack_name', NULL, 'SKILL_MAGE_ATTACK_NAME', 'Magic Bolt'),
(253, 'skill_mass_heal_damage', NULL, 'SKILL_MASS_HEAL_DAMAGE', 'Healing'),
(254, 'skill_mass_heal_desc', NULL, 'SKILL_MASS_HEAL_DESC', 'Heals every ally. Cooldown {0} s.'),
(255, 'skill_mass_heal_name', NULL, 'SKILL_MASS_HEAL_NAME', 'Mass Heal'),
(256, 'skill_pinning_shot_damage', NULL, 'SKILL_PINNING_SHOT_DAMAGE', 'Damage'),
(257, 'skill_pinning_shot_desc', NULL, 'SKILL_PINNING_SHOT_DESC', 'An arrow that stuns its target. Cooldown {0} s.'),
(258, 'skill_pinning_shot_name', NULL, 'SKILL_PINNING_SHOT_NAME', 'Pinning Shot'),
(259, 'skill_ranger_attack_damage', NULL, 'SKILL_RANGER_ATTACK_DAMAGE', 'Damage'),
(260, 'skill_ranger_attack_desc', NULL, 'SKILL_RANGER_ATTACK_DESC', 'Shoots the nearest enemy.'),
(261, 'skill_ranger_attack_name', NULL, 'SKILL_RANGER_ATTACK_NAME', 'Arrow'),
(262, 'skill_sanctuary_damage', NULL, 'SKILL_SANCTUARY_DAMAGE', 'Shield'),
(263, 'skill_sanctuary_desc', NULL, 'SKILL_SANCTUARY_DESC', 'Shields every ally. Cooldown {0} s.'),
(264, 'skill_sanctuary_name', NULL, 'SKILL_SANCTUARY_NAME', 'Sanctuary'),
(265, 'skill_shield_bash_damage', NULL, 'SKILL_SHIELD_BASH_DAMAGE', 'Damage'),
(266, 'skill_shield_bash_desc', NULL, 'SKILL_SHIELD_BASH_DESC', 'Bashes an enemy and stuns it. Cooldown {0} s.'),
(267, 'skill_shield_bash_name', NULL, 'SKILL_SHIELD_BASH_NAME', 'Shield Bash'),
(268, 'skill_volley_damage', NULL, 'SKILL_VOLLEY_DAMAGE', 'Damage'),
(269, 'skill_volley_desc', NULL, 'SKILL_VOLLEY_DESC', 'Rains arrows on every enemy. Cooldown {0} s.'),
(270, 'skill_volley_name', NULL, 'SKILL_VOLLEY_NAME', 'Volley'),
(271, 'slot_armor_name', NULL, 'SLOT_ARMOR_NAME', 'Armor'),
(272, 'slot_helm_name', NULL, 'SLOT_HELM_NAME', 'Helm'),
(273, 'slot_weapon_name', NULL, 'SLOT_WEAPON_NAME', 'Weapon'),
(274, 'town_castle', NULL, 'TOWN_CASTLE', 'Castles'),
(275, 'town_castle_guild', NULL, 'TOWN_CASTLE_GUILD', 'Guild Castles'),
(276, 'town_dungeons', NULL, 'TOWN_DUNGEONS', 'Dungeons'),
(277, 'town_elite', NULL, 'TOWN_ELITE', 'Elite Dungeons'),
(278, 'town_guild', NULL, 'TOWN_GUILD', 'Guild Hall'),
(279, 'town_harvester', NULL, 'TOWN_HARVESTER', 'Mines'),
(280, 'town_heroes', NULL, 'TOWN_HEROES', 'Heroes'),
(281, 'town_multiplayer', NULL, 'TOWN_MULTIPLAYER', 'Arena'),
(282, 'town_personalboss', NULL, 'TOWN_PERSONALBOSS', 'Boss Lair'),
(283, 'town_raidboss', NULL, 'TOWN_RAIDBOSS', 'Raid Boss'),
(284, 'vip_level_1', NULL, 'VIP_LEVEL_1', 'VIP 1'),
(285, 'vip_level_1_desc', NULL, 'VIP_LEVEL_1_DESC', 'Auto-complete cleared dungeons.'),
(286, 'vip_level_2', NULL, 'VIP_LEVEL_2', 'VIP 2'),
(287, 'vip_level_2_desc', NULL, 'VIP_LEVEL_2_DESC', 'More dungeon resets each day.'),
(288, 'battle_casting', NULL, 'BATTLE_CASTING', 'Casting {0}'),
(289, 'battle_info', NULL, 'BATTLE_INFO', 'Battle {0} of {1}'),
(290, 'battle_select_hero', NULL, 'BATTLE_SELECT_HERO', 'Tap a hero to start the fight'),
(291, 'reward_damage_label', NULL, 'REWARD_DAMAGE_LABEL', '{0}: {1}'),
(292, 'reward_dungeon_title', NULL, 'REWARD_DUNGEON_TITLE', 'Dungeon Complete'),
(293, 'reward_label', NULL, 'REWARD_LABEL', 'Rewards'),
(294, 'reward_total_damage_label', NULL, 'REWARD_TOTAL_DAMAGE_LABEL', 'Total damage: {0} ({1}%)');

-- how_to_get (StaticHowToGet)
CREATE TABLE how_to_get (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, type TEXT, "values" TEXT, max_num_shown INTEGER);
INSERT INTO how_to_get (id, name, display_name, type, "values", max_num_shown) VALUES
(1, 'materials_from_dungeons', 'HOW_TO_GET_DUNGEONS', 'Dungeon', '[5001,5002,5003]', 2);

-- local_notification (StaticLocalNotification)
CREATE TABLE local_notification (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, limited_tag TEXT, description TEXT, priority INTEGER, custom_type TEXT, event_timing TEXT, offset_minutes REAL);
INSERT INTO local_notification (id, name, display_name, limited_tag, description, priority, custom_type, event_timing, offset_minutes) VALUES
(1, 'energy_full', 'NOTIFY_ENERGY_FULL', NULL, 'NOTIFY_ENERGY_FULL', 1, 'ENERGY', 'START', 0.0);

-- harvester (StaticHarvester)
CREATE TABLE harvester (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, harvest_duration_hours REAL, rarity INTEGER, currency_rewards TEXT, loot_category_group_id INTEGER, min_stealable_percent REAL, claim_sfx TEXT, claim_vfx TEXT);

-- raid_boss_difficulty (StaticRaidBossDifficulty)
CREATE TABLE raid_boss_difficulty (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, group_id INTEGER, difficulty_power INTEGER, damage_cap INTEGER, duration_seconds INTEGER, display_damage_multiplier TEXT, hero_affixes TEXT, tracked_monster_affixes TEXT, untracked_monster_affixes TEXT);

-- world_location (StaticWorldLocation)
CREATE TABLE world_location (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, position TEXT);
INSERT INTO world_location (id, name, display_name, position) VALUES
(4001, 'act1_node1', NULL, '{"x":-40,"y":0,"z":-20}'),
(4002, 'act1_node2', NULL, '{"x":-12,"y":0,"z":-8}'),
(4003, 'act1_node3', NULL, '{"x":14,"y":0,"z":6}'),
(4004, 'act1_node4', NULL, '{"x":42,"y":0,"z":22}');

-- act (StaticAct)
CREATE TABLE act (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, dungeon_type TEXT, is_active INTEGER, label_position TEXT, pan_bottom_left TEXT, pan_top_right TEXT, rarity_id INTEGER);
INSERT INTO act (id, name, display_name, dungeon_type, is_active, label_position, pan_bottom_left, pan_top_right, rarity_id) VALUES
(1, 'act1', 'ACT_1_NAME', 0, 1, '{"x":0,"y":0,"z":40}', '{"x":-60,"y":0,"z":-40}', '{"x":60,"y":0,"z":40}', 1);

-- translation (StaticTranslation)
CREATE TABLE translation (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, "key" TEXT, locale TEXT, value TEXT);

-- item_upgrade_rank (StaticItemUpgradeRank)
CREATE TABLE item_upgrade_rank (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, group_id INTEGER, rank INTEGER, level INTEGER, upgrade_cost TEXT, costs TEXT);

-- locale_setting (StaticLocaleSetting)
CREATE TABLE locale_setting (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, locale TEXT, enabled INTEGER);
INSERT INTO locale_setting (id, name, display_name, locale, enabled) VALUES
(1, 'english', 'LANGUAGE_ENGLISH', 'en', 1);

-- dungeon_tip (StaticDungeonTip)
CREATE TABLE dungeon_tip (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, group_id INTEGER, description TEXT);
INSERT INTO dungeon_tip (id, name, display_name, group_id, description) VALUES
(1, 'tip1', NULL, 1, 'DUNGEON_TIP_1'),
(2, 'tip2', NULL, 1, 'DUNGEON_TIP_2'),
(3, 'tip3', NULL, 2, 'DUNGEON_TIP_3');

-- vip_level (StaticVipLevel)
CREATE TABLE vip_level (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, level INTEGER, icon TEXT, description TEXT, hero_affixes TEXT);
INSERT INTO vip_level (id, name, display_name, level, icon, description, hero_affixes) VALUES
(1, 'vip1', 'VIP_LEVEL_1', 1, 'vip_1', 'VIP_LEVEL_1_DESC', '[]'),
(2, 'vip2', 'VIP_LEVEL_2', 2, 'vip_2', 'VIP_LEVEL_2_DESC', '[]');

-- koh (StaticKoh)
CREATE TABLE koh (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, limited_tag TEXT, type TEXT, battle_duration_seconds INTEGER);

-- koh_castle (StaticKohCastle)
CREATE TABLE koh_castle (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, act_id INTEGER, world_locations TEXT, cluster_id INTEGER, cluster_bonus REAL, currency_rewards_per_minute TEXT, world_icon TEXT);

-- pvp_fake_player (StaticPvpFakePlayer)
CREATE TABLE pvp_fake_player (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, level INTEGER, team_power INTEGER);
INSERT INTO pvp_fake_player (id, name, display_name, level, team_power) VALUES
(1, 'sparring_partner_1', 'PVP_FAKE_PLAYER_1', 3, 900),
(2, 'sparring_partner_2', 'PVP_FAKE_PLAYER_2', 6, 1800);

-- koh_affix (StaticKohAffix)
CREATE TABLE koh_affix (id INTEGER PRIMARY KEY, name TEXT, display_name TEXT, min_num_owned_castles INTEGER, defender_power_scalar REAL, defender_affixes TEXT);

COMMIT;
