-- Heroes, equipment and upgrade area: the ways to get an evolve material besides dungeons (the store,
-- the gem store), listed by arcane dust's how-to-get.
INSERT INTO how_to_get (id, name, display_name, type, "values", max_num_shown) VALUES
(2, 'materials_from_store', 'HOW_TO_GET_STORE', 'Item', '[2002]', 1),
(3, 'gems_for_materials', 'HOW_TO_GET_GEMS', 'Iap', '[9001]', 1);
UPDATE item SET how_to_get = '[1,2,3]' WHERE id = 2002;
