-- Chat: the chat preview and popup are on.
INSERT OR REPLACE INTO game_prop (id, name, display_name, value) VALUES (38, 'chat_enabled', NULL, '1');
-- The server's answer to a whisper or lookup for a name that no player has.
INSERT INTO error_string (id, name, display_name, code, title_text, body_text, button_text, button_function, button_function_target, dismissable, icon) VALUES
(2301, 'player_not_found', 'ERROR_GENERIC_TITLE', 'PLAYER_NOT_FOUND', 'ERROR_GENERIC_TITLE', 'ERROR_PLAYER_NOT_FOUND_BODY', 'OK_BUTTON', 'None', 0, 1, NULL);
