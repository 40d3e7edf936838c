-- Guild: the permissions each guild rank gives (the server stand-in sends them with each member,
-- as GuildMember.Permissions), the price of a new guild, and the error for a name already taken.

-- guild_rank_permission (read by the server only)
CREATE TABLE guild_rank_permission (rank INTEGER, permission TEXT);
INSERT INTO guild_rank_permission (rank, permission) VALUES
(1, 'accept_join_request'), (1, 'change_guild_settings'), (1, 'edit_motd'), (1, 'kick_member'), (1, 'delete_wall_post'), (1, 'guild_store_restock'),
(2, 'accept_join_request'), (2, 'edit_motd'), (2, 'kick_member'), (2, 'delete_wall_post');

INSERT INTO game_prop (id, name, display_name, value) VALUES
(1801, 'guild_create_cost', NULL, '1000');

INSERT INTO error_string (id, name, display_name, code, title_text, body_text, button_text, button_function, button_function_target, dismissable, icon) VALUES
(1801, 'guild_name_taken', 'ERROR_GUILD_TITLE', 'GUILD_NAME_TAKEN', 'ERROR_GUILD_TITLE', 'ERROR_GUILD_NAME_TAKEN_BODY', 'OK_BUTTON', 'None', 0, 1, NULL);
