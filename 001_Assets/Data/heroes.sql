-- Heroes, equipment and upgrade area: the ways to get an evolve material besides dungeons (the store,
-- the gem store), listed by arcane dust's how-to-get.
INSERT INTO how_to_get (id, name, display_name, type, "values", max_num_shown) VALUES
(2, 'materials_from_store', 'HOW_TO_GET_STORE', 'Item', '[2002]', 1),
(3, 'gems_for_materials', 'HOW_TO_GET_GEMS', 'Iap', '[9001]', 1);
UPDATE item SET how_to_get = '[1,2,3]' WHERE id = 2002;

-- The goblin chief's loot (group 33) also holds an uncommon staff, which beats the mage's worn
-- common one and so is offered by the EquipNewLoot popup when dropped.
INSERT INTO loot (id, name, display_name, type, reward_id, quantity, featured_loot_description) VALUES
(3011, 'loot_3011', NULL, 'Equipment', 1141, 1, 'LOOT_FEATURED_EQUIPMENT');
INSERT INTO loot_category (id, name, display_name, group_id, loot_id, is_featured) VALUES
(3119, 'group33_loot3011', NULL, 33, 3011, 1);
