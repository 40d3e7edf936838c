-- Store and in-app purchases: the VIP ticket, a player purchase dungeon and a guild purchase
-- dungeon (each item's id is its dungeon's id and group id; the dungeon stays open for the item's duration), a guild store item with its upgrade
-- ranks, a gem bundle with featured loot, and the loot group the bundle grants.

INSERT INTO item (id, name, display_name, limited_tag, type, display_icon, description, plural_display_name, rarity, skill, hero_class, affixes, base_enhance_xp, duration_hours, vip_mode_duration_hours, max_duration_hours, costs, in_store, loot_category_group_id, upgrade_rank_group_id, dungeon_id, how_to_get, display_order) VALUES
(2101, 'vip_ticket', 'ITEM_VIP_TICKET_NAME', NULL, 6, 'item_vip_ticket', 'ITEM_VIP_TICKET_DESC', 'ITEM_VIP_TICKET_PLURAL', 3, 0, 0, '[]', 0, 0.0, 24.0, 0.0, '[{"type":"HardCurrency","amount":30}]', 1, 0, 0, 0, '[]', 5),
(2201, 'guild_elixir', 'ITEM_GUILD_ELIXIR_NAME', NULL, 0, 'item_guild_elixir', 'ITEM_GUILD_ELIXIR_DESC', 'ITEM_GUILD_ELIXIR_PLURAL', 2, 0, 0, '[]', 100, 0.0, 0.0, 0.0, '[{"type":"GuildCurrency","amount":20},{"type":"SoftCurrency","amount":200}]', 1, 0, 21, 0, '[]', 6),
(5201, 'treasure_vault_key', 'DUNGEON_TREASURE_VAULT_NAME', NULL, 4, 'item_vault_key', 'ITEM_VAULT_KEY_DESC', 'DUNGEON_TREASURE_VAULT_NAME', 3, 0, 0, '[]', 0, 24.0, 0.0, 0.0, '[{"type":"HardCurrency","amount":40}]', 1, 0, 0, 5201, '[]', 7),
(5202, 'guild_vault_key', 'DUNGEON_GUILD_VAULT_NAME', NULL, 4, 'item_vault_key', 'ITEM_VAULT_KEY_DESC', 'DUNGEON_GUILD_VAULT_NAME', 3, 0, 0, '[]', 0, 24.0, 0.0, 0.0, '[{"type":"GuildRestock","amount":200}]', 1, 0, 0, 5202, '[]', 8);

INSERT INTO dungeon (id, name, display_name, limited_tag, arena_height, arena_width, currency_rewards, difficulty_power, display_order, enemy_hero_starting_positions, energy_cost, group_id, heroes, hero_starting_positions, num_battles, num_player_heroes, type, level_prefab_name, level_lightmap_name, level_ambient_color, loot_category_group_id, loot_multiplier_cost, requirement_list, spirit_cost, stamina_cost, player_xp_reward, world_locations, act_id, world_icon, purchase_cost, loading_tips, defeat_tips, hero_affixes, koh_energy_cost) VALUES
(5201, 'treasure_vault', 'DUNGEON_TREASURE_VAULT_NAME', 'vault_day', 14, 30, '[{"type":"SoftCurrency","amount":300}]', 200, 10, '[]', '[{"value":6}]', 5201, '[1,2,3,4]', '[]', 1, 4, 1, 'levels/forest_road', 'levels/lightmap_none', '{"r":0.6,"g":0.6,"b":0.7,"a":1.0}', 32, '[{"multiplier":1,"type":"HardCurrency","amount":0,"min_vip_level":0}]', '[]', '[]', '[]', '[{"value":40}]', '[]', 0, 'map_icon_dungeon', '{"type":"HardCurrency","amount":40}', '[1]', '[2]', '[]', '[]'),
(5202, 'guild_vault', 'DUNGEON_GUILD_VAULT_NAME', 'vault_day', 14, 30, '[{"type":"SoftCurrency","amount":300}]', 200, 11, '[]', '[{"value":6}]', 5202, '[1,2,3,4]', '[]', 1, 4, 1, 'levels/forest_road', 'levels/lightmap_none', '{"r":0.6,"g":0.6,"b":0.7,"a":1.0}', 32, '[{"multiplier":1,"type":"HardCurrency","amount":0,"min_vip_level":0}]', '[]', '[]', '[]', '[{"value":40}]', '[]', 0, 'map_icon_dungeon', '{"type":"GuildRestock","amount":200}', '[1]', '[2]', '[]', '[]');

-- Each vault is one fight of goblins.
INSERT INTO battle_category (id, name, display_name, dungeon_id, battle_num, battle_group_id, min_spawn_delay_seconds, currency_rewards, loot_category_group_id, raid_boss_difficulty_group_id, description, world_icon) VALUES
(5211, 'treasure_vault_battle1', NULL, 5201, 1, 6112, 0.5, '[{"type":"SoftCurrency","amount":40}]', 32, 0, NULL, NULL),
(5212, 'guild_vault_battle1', NULL, 5202, 1, 6112, 0.5, '[{"type":"SoftCurrency","amount":40}]', 32, 0, NULL, NULL);

-- The vaults are limited dungeons of a day that starts each midnight (UTC), as a bought vault opens for a day.
INSERT INTO event (id, name, display_name, tag, start_time, end_time, recurrence_seconds) VALUES
(5201, 'vault_day', NULL, 'vault_day', 1735689600, 1735776000, 86400);

INSERT INTO item_upgrade_rank (id, name, display_name, group_id, rank, level, upgrade_cost, costs) VALUES
(2110, 'guild_elixir_rank0', NULL, 21, 0, 0, '{"type":"GuildRestock","amount":50}', '[]'),
(2111, 'guild_elixir_rank1', NULL, 21, 1, 1, '{"type":"GuildRestock","amount":100}', '[{"type":"SoftCurrency","amount":200},{"type":"GuildRestock","amount":10}]'),
(2112, 'guild_elixir_rank2', NULL, 21, 2, 2, NULL, '[{"type":"SoftCurrency","amount":150},{"type":"GuildRestock","amount":8}]');

INSERT INTO iap (id, name, display_name, limited_tag, product_id, icon, display_order, currency_rewards, display_base_currency_reward, loot_category_group_id) VALUES
(9003, 'starter_bundle', 'IAP_STARTER_BUNDLE_NAME', NULL, 'hol.starter_bundle', 'iap_starter_bundle', 3, '[{"type":"HardCurrency","amount":300}]', '[{"type":"HardCurrency","amount":250}]', 35);

INSERT INTO loot_category (id, name, display_name, group_id, loot_id, is_featured) VALUES
(3501, 'group35_loot3009', NULL, 35, 3009, 1),
(3502, 'group35_loot3005', NULL, 35, 3005, 1);
