-- Tutorial: the new player's steps, read by TutorialController from table tutorial.
-- A step follows the step whose id is its prereq_id (prereq_type TutorialComplete); the first has
-- prereq_type Zero. type is TutorialStepType's number: 0 Anywhere, 1 Button, 2 Character,
-- 7 PopupClose (a Popups name), 8 Server, 9 Town, 10 BattleReady, 11 BattleComplete. Targets are object names; texts are localization keys.
INSERT INTO tutorial (id, name, display_name, type, target_gameobject_name, target_offset, radius, block_input, text, text_offset, text_box_anchor, arrow_direction, arrow_offset, prereq_type, prereq_id, prereq_conditions, skip_if_complete, once_per_session, completion_delay_seconds, is_last_step, reset_step, reset_step_chain) VALUES
(1, 'welcome', NULL, 0, NULL, NULL, -1, 1, 'TUTORIAL_WELCOME', NULL, 'Bottom', 'Down', NULL, 'Zero', 0, NULL, 0, 0, 0.5, 0, 1, NULL),
(2, 'town_dungeons', NULL, 9, 'Pve', NULL, 120, 1, 'TUTORIAL_TOWN_DUNGEONS', NULL, 'Top', 'Down', NULL, 'TutorialComplete', 12, NULL, 0, 0, 0.5, 0, 2, NULL),
(3, 'world_map_act', NULL, 1, 'act1', NULL, 80, 1, 'TUTORIAL_WORLD_MAP_ACT', NULL, 'Top', 'Down', NULL, 'TutorialComplete', 2, NULL, 0, 0, 0.5, 0, 2, NULL),
(4, 'world_map_dungeon', NULL, 1, 'forest_road', NULL, 80, 1, 'TUTORIAL_WORLD_MAP_DUNGEON', NULL, 'Top', 'Down', NULL, 'TutorialComplete', 3, NULL, 0, 0, 0.5, 0, 2, NULL),
(5, 'enter_dungeon', NULL, 1, 'EnterDungeonButton', NULL, 80, 1, 'TUTORIAL_ENTER_DUNGEON', NULL, 'Top', 'Left', NULL, 'TutorialComplete', 4, NULL, 0, 0, 0, 0, 2, NULL),
(6, 'dungeon_entered', NULL, 8, NULL, NULL, -1, 0, NULL, NULL, 'Top', 'Down', NULL, 'TutorialComplete', 5, NULL, 0, 0, 0, 0, 0, NULL),
(7, 'battle_ready', NULL, 10, NULL, NULL, -1, 0, NULL, NULL, 'Top', 'Down', NULL, 'TutorialComplete', 6, NULL, 0, 0, 0, 0, 0, NULL),
(8, 'select_hero', NULL, 2, 'knight_1', NULL, 80, 1, 'TUTORIAL_SELECT_HERO', NULL, 'Top', 'Down', NULL, 'TutorialComplete', 7, NULL, 0, 0, 1, 0, 0, NULL),
(9, 'attack_enemy', NULL, 2, 'goblin_1001', NULL, 80, 0, 'TUTORIAL_ATTACK_ENEMY', NULL, 'Top', 'Down', NULL, 'TutorialComplete', 8, NULL, 0, 0, 0, 0, 0, NULL),
(10, 'battle_complete', NULL, 11, NULL, NULL, -1, 0, NULL, NULL, 'Top', 'Down', NULL, 'TutorialComplete', 9, NULL, 0, 0, 0, 0, 0, NULL),
(11, 'tutorial_done', NULL, 0, NULL, NULL, -1, 1, 'TUTORIAL_DONE', NULL, 'Bottom', 'Down', NULL, 'TutorialComplete', 10, NULL, 0, 0, 0, 1, 11, NULL),
(12, 'daily_quests', NULL, 7, 'DailyQuests', NULL, -1, 0, 'TUTORIAL_DAILY_QUESTS', NULL, 'Top', 'Down', NULL, 'TutorialComplete', 1, NULL, 0, 0, 0.5, 0, 1, NULL);
-- Progress saved under another tutorial version starts the player over as a new one.
INSERT OR REPLACE INTO game_prop (id, name, display_name, value) VALUES
(225, 'tutorial_should_reset_on_version_mismatch', NULL, '1');
