-- Events: the leaderboards of the events screen, their reward tiers and loot, the times they run,
-- the event goals (quest goals of the weekly league's window) and their strings. Run after
-- static_data.sql. A running weekly player league and guild league (each window lasts its whole
-- week, so one always runs), and the player league of an autumn that has ended.
BEGIN TRANSACTION;

INSERT INTO event (id, name, display_name, tag, start_time, end_time, recurrence_seconds) VALUES
(9001, 'weekly_league', NULL, 'weekly_league', 1735689600, 1736294400, 604800),
(9002, 'guild_league', NULL, 'guild_league', 1735689600, 1736294400, 604800),
(9003, 'autumn_league', NULL, 'autumn_league', 1759276800, 1759881600, 0);

INSERT INTO leaderboard (id, name, display_name, limited_tag, entity, description, icon, metric_name, featured_reward_title, featured_reward_description) VALUES
(9101, 'weekly_league', 'EVENT_WEEKLY_LEAGUE_NAME', 'weekly_league', 'Player', 'EVENT_WEEKLY_LEAGUE_DESC', 'item_treasure_chest', 'EVENT_METRIC_DUNGEONS', 'EVENT_TOP_REWARD_TITLE', 'EVENT_TOP_REWARD_DESC'),
(9102, 'guild_league', 'EVENT_GUILD_LEAGUE_NAME', 'guild_league', 'Guild', 'EVENT_GUILD_LEAGUE_DESC', 'item_treasure_chest', 'EVENT_METRIC_DUNGEONS', 'EVENT_TOP_REWARD_TITLE', 'EVENT_TOP_REWARD_DESC'),
(9103, 'autumn_league', 'EVENT_AUTUMN_LEAGUE_NAME', 'autumn_league', 'Player', 'EVENT_AUTUMN_LEAGUE_DESC', 'item_treasure_chest', 'EVENT_METRIC_DUNGEONS', 'EVENT_TOP_REWARD_TITLE', 'EVENT_TOP_REWARD_DESC');

-- Tier display names are shown as they are (not as keys).
INSERT INTO leaderboard_tier (id, name, display_name, leaderboard_id, min_rank, max_rank, loot_category_group_id) VALUES
(9111, 'weekly_first', 'Champion', 9101, 1, 1, 91),
(9112, 'weekly_top3', 'Podium', 9101, 2, 3, 92),
(9113, 'weekly_top10', 'Contender', 9101, 4, 10, 93),
(9121, 'guild_first', 'Champion guild', 9102, 1, 1, 91),
(9122, 'guild_top3', 'Podium guild', 9102, 2, 3, 92),
(9131, 'autumn_first', 'Champion', 9103, 1, 1, 91),
(9132, 'autumn_top3', 'Podium', 9103, 2, 3, 92),
(9133, 'autumn_top10', 'Contender', 9103, 4, 10, 93);

INSERT INTO loot (id, name, display_name, type, reward_id, quantity, featured_loot_description) VALUES
(9301, 'loot_9301', NULL, 'Item', 2003, 1, NULL),
(9302, 'loot_9302', NULL, 'SoftCurrency', 0, 1000, NULL),
(9303, 'loot_9303', NULL, 'Currency', 1, 20, NULL),
(9304, 'loot_9304', NULL, 'SoftCurrency', 0, 300, NULL);

INSERT INTO loot_category (id, name, display_name, group_id, loot_id, is_featured) VALUES
(9311, 'group91_loot9301', NULL, 91, 9301, 1),
(9312, 'group91_loot9303', NULL, 91, 9303, 0),
(9313, 'group92_loot9302', NULL, 92, 9302, 0),
(9314, 'group92_loot9303', NULL, 92, 9303, 0),
(9315, 'group93_loot9304', NULL, 93, 9304, 0);

-- Event goals: quest goals repeating with the weekly league, so each week's goals start with it.
INSERT INTO goal (id, name, display_name, title, description, chain_id, chain_step, requirement_type, requirement_constraints, currency_rewards, resource_rewards, loot_category_group_id, vip_xp_reward, client_display_type, recurrence_start_time, recurrence_seconds, requirement_quantity, home_display_order, home_icon, google_achievement_id, home_icon_claim_vfx, home_icon_claim_sfx, detail_title) VALUES
(8101, 'event_forest_road', 'GOAL_EVENT_FOREST_ROAD_TITLE', 'GOAL_EVENT_FOREST_ROAD_TITLE', 'GOAL_EVENT_FOREST_ROAD_DESC', 0, 0, 'Fight', '[{"type":"Dungeon","values":["5001"]}]', '[{"type":"HardCurrency","amount":10}]', '[]', 0, 0, 'Quest', 1735689600, 604800, 1, 0, NULL, NULL, 0, 0, 'GOAL_EVENT_FOREST_ROAD_TITLE'),
(8102, 'event_win_dungeons', 'GOAL_EVENT_WIN_DUNGEONS_TITLE', 'GOAL_EVENT_WIN_DUNGEONS_TITLE', 'GOAL_EVENT_WIN_DUNGEONS_DESC', 0, 0, 'Fight', '[]', '[{"type":"SoftCurrency","amount":300}]', '[]', 0, 0, 'Quest', 1735689600, 604800, 5, 0, NULL, NULL, 0, 0, 'GOAL_EVENT_WIN_DUNGEONS_TITLE'),
(8103, 'event_upgrade', 'GOAL_EVENT_UPGRADE_TITLE', 'GOAL_EVENT_UPGRADE_TITLE', 'GOAL_EVENT_UPGRADE_DESC', 0, 0, 'EquipmentUpgrade', '[]', '[{"type":"SoftCurrency","amount":200}]', '[]', 0, 0, 'Quest', 1735689600, 604800, 2, 0, NULL, NULL, 0, 0, 'GOAL_EVENT_UPGRADE_TITLE');

-- The daily quests' icons (home_icon).
INSERT OR REPLACE INTO goal (id, name, display_name, title, description, chain_id, chain_step, requirement_type, requirement_constraints, currency_rewards, resource_rewards, loot_category_group_id, vip_xp_reward, client_display_type, recurrence_start_time, recurrence_seconds, requirement_quantity, home_display_order, home_icon, google_achievement_id, home_icon_claim_vfx, home_icon_claim_sfx, detail_title) VALUES
(8011, 'win_battles', 'GOAL_WIN_BATTLES_NAME', 'GOAL_WIN_BATTLES_TITLE', 'GOAL_WIN_BATTLES_DESC', 0, 0, 'Fight', '[]', '[{"type":"SoftCurrency","amount":200}]', '[]', 0, 10, 'DailyQuest', 1735689600, 86400, 3, 0, 'map_icon_dungeon', NULL, 0, 0, 'GOAL_WIN_BATTLES_TITLE'),
(8012, 'upgrade_equipment', 'GOAL_UPGRADE_EQUIPMENT_NAME', 'GOAL_UPGRADE_EQUIPMENT_TITLE', 'GOAL_UPGRADE_EQUIPMENT_DESC', 0, 0, 'EquipmentUpgrade', '[]', '[{"type":"HardCurrency","amount":5}]', '[]', 0, 10, 'DailyQuest', 1735689600, 86400, 1, 0, 'item_iron_ore', NULL, 0, 0, 'GOAL_UPGRADE_EQUIPMENT_TITLE');

INSERT INTO localization (id, name, display_name, "key", value) VALUES
(9001, 'event_weekly_league_name', NULL, 'EVENT_WEEKLY_LEAGUE_NAME', 'Weekly league'),
(9002, 'event_weekly_league_desc', NULL, 'EVENT_WEEKLY_LEAGUE_DESC', 'Win dungeons this week to climb the league.'),
(9003, 'event_guild_league_name', NULL, 'EVENT_GUILD_LEAGUE_NAME', 'Guild league'),
(9004, 'event_guild_league_desc', NULL, 'EVENT_GUILD_LEAGUE_DESC', 'Guilds ranked by the dungeons their members win this week.'),
(9005, 'event_autumn_league_name', NULL, 'EVENT_AUTUMN_LEAGUE_NAME', 'Autumn league'),
(9006, 'event_autumn_league_desc', NULL, 'EVENT_AUTUMN_LEAGUE_DESC', 'The autumn league is over: claim your reward.'),
(9007, 'event_metric_dungeons', NULL, 'EVENT_METRIC_DUNGEONS', 'Dungeons won'),
(9008, 'event_top_reward_title', NULL, 'EVENT_TOP_REWARD_TITLE', 'Treasure chest'),
(9009, 'event_top_reward_desc', NULL, 'EVENT_TOP_REWARD_DESC', 'The champion wins a treasure chest and 20 gems.'),
(9010, 'goal_event_forest_road_title', NULL, 'GOAL_EVENT_FOREST_ROAD_TITLE', 'Clear the Forest Road'),
(9011, 'goal_event_forest_road_desc', NULL, 'GOAL_EVENT_FOREST_ROAD_DESC', 'Win the Forest Road dungeon once this week.'),
(9012, 'goal_event_win_dungeons_title', NULL, 'GOAL_EVENT_WIN_DUNGEONS_TITLE', 'Win 5 dungeons'),
(9013, 'goal_event_win_dungeons_desc', NULL, 'GOAL_EVENT_WIN_DUNGEONS_DESC', 'Win any 5 dungeons this week.'),
(9014, 'goal_event_upgrade_title', NULL, 'GOAL_EVENT_UPGRADE_TITLE', 'Upgrade equipment twice'),
(9015, 'goal_event_upgrade_desc', NULL, 'GOAL_EVENT_UPGRADE_DESC', 'Enhance or evolve equipment twice this week.');

COMMIT;
