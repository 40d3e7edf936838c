-- Navigation, settings and VIP: the home's VIP tile and the settings' language row are
-- on; a second language; VIP level 0 (a player without VIP); the VIP ticket the popup sells is in store.sql.
INSERT OR REPLACE INTO game_prop (id, name, display_name, value) VALUES
(92, 'enable_vip', NULL, '1'),
(139, 'localization_enabled', NULL, '1');
INSERT INTO locale_setting (id, name, display_name, locale, enabled) VALUES
(2, 'french', 'LANGUAGE_FRENCH', 'fr', 1);
INSERT INTO vip_level (id, name, display_name, level, icon, description, hero_affixes) VALUES
(3, 'vip0', 'VIP_LEVEL_0', 0, 'vip_0', 'VIP_LEVEL_0_DESC', '[]');
INSERT INTO error_string (id, name, display_name, code, title_text, body_text, button_text, button_function, button_function_target, dismissable, icon) VALUES
(1501, 'player_name_required', 'ERROR_GENERIC_TITLE', 'PLAYER_NAME_REQUIRED', 'ERROR_GENERIC_TITLE', 'ERROR_PLAYER_NAME_REQUIRED_BODY', 'OK_BUTTON', 'None', 0, 1, NULL),
(1502, 'invalid_player_name', 'ERROR_GENERIC_TITLE', 'INVALID_PLAYER_NAME', 'ERROR_GENERIC_TITLE', 'ERROR_INVALID_PLAYER_NAME_BODY', 'OK_BUTTON', 'None', 0, 1, NULL);
