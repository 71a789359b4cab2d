-- Stand-in for the game's server: the master database (tables and columns the code queries, made-up rows).
-- Built into an SQLite file at server start. Dates are 'yyyy-MM-dd HH:mm:ss' text; REAL columns hold floats.

-- Versions. bundle_type rows for every platform number, so any value of e_AssetType finds one.
CREATE TABLE app_version (bundle_type INTEGER, bundle_version TEXT, server_version TEXT);
INSERT INTO app_version VALUES (0, '1.0.0', '1'), (1, '1.0.0', '1'), (2, '1.0.0', '1');
CREATE TABLE asset_version (asset_type INTEGER, name TEXT, version TEXT);
INSERT INTO asset_version VALUES (0, 'ui/quest/TipsLoading', '1'), (1, 'ui/quest/TipsLoading', '1');

-- Monsters
CREATE TABLE monster_type (id INTEGER PRIMARY KEY, monster_type_name TEXT);
INSERT INTO monster_type VALUES (1, 'Balance'), (2, 'Speed'), (3, 'Power');
CREATE TABLE monster_race (id INTEGER PRIMARY KEY, monster_race_name TEXT);
INSERT INTO monster_race VALUES (1, 'Beast'), (2, 'Bird'), (3, 'Fish'), (4, 'Dragon'), (5, 'Spirit');
CREATE TABLE monster_rarity (id INTEGER PRIMARY KEY, max_level INTEGER, evolution_rupee INTEGER);
INSERT INTO monster_rarity VALUES (1, 10, 500), (2, 20, 1000), (3, 30, 3000), (4, 40, 8000), (5, 50, 20000), (6, 60, 50000);
CREATE TABLE monster_level (monster_level INTEGER PRIMARY KEY, monster_exp INTEGER);
WITH RECURSIVE l(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM l WHERE n < 99)
INSERT INTO monster_level SELECT n, (n - 1) * (n - 1) * 50 FROM l;

CREATE TABLE monster (id INTEGER PRIMARY KEY, monster_unique_sub_id INTEGER, sheet_id INTEGER, resource_id TEXT,
    evolution_stage INTEGER, next_evolution_monster_id INTEGER, name TEXT, detail TEXT, detail_come TEXT,
    monster_type_id INTEGER, monster_race_id INTEGER, field_type INTEGER, formation_id INTEGER, formation_type INTEGER,
    formation_type_count REAL, formation_line INTEGER, monster_rarity INTEGER, monster_attack_id INTEGER,
    monster_ability_id INTEGER, monster_ability_leader_id INTEGER, cost INTEGER, speed REAL,
    min_hp INTEGER, max_hp INTEGER, min_attack INTEGER, max_attack INTEGER, min_defense INTEGER, max_defense INTEGER,
    exp_base_count INTEGER, trade_base_count INTEGER, build_base_count INTEGER, normal_scale REAL, boss_scale REAL,
    member_icon_x INTEGER, member_icon_y INTEGER, list_icon_x INTEGER, list_icon_y INTEGER,
    battle_icon_x INTEGER, battle_icon_y INTEGER, chain_icon_x REAL, chain_icon_y REAL,
    ability_icon_x INTEGER, ability_icon_y INTEGER, drop_monster_id INTEGER, drop_item_id INTEGER,
    default_level INTEGER, monster_book_flag INTEGER);
-- id, name, type, race, stage, next, rarity, ability, leader skill, cost, hp, attack, defense
WITH m(id, name, type, race, stage, next, rarity, ability, leader, cost, hp, atk, def) AS (VALUES
    (1, 'Pyro Pup', 1, 1, 1, 2, 2, 1, 1, 3, 300, 120, 80), (2, 'Pyro Hound', 1, 1, 2, 3, 3, 1, 1, 5, 600, 240, 160),
    (3, 'Pyro Wolf', 1, 1, 3, 0, 4, 1, 1, 8, 1200, 480, 320),
    (4, 'Gale Chick', 2, 2, 1, 5, 2, 2, 2, 3, 260, 110, 70), (5, 'Gale Hawk', 2, 2, 2, 6, 3, 2, 2, 5, 520, 220, 140),
    (6, 'Gale Roc', 2, 2, 3, 0, 4, 2, 2, 8, 1040, 440, 280),
    (7, 'Tide Fry', 3, 3, 1, 8, 2, 3, 3, 3, 340, 130, 90), (8, 'Tide Shark', 3, 3, 2, 9, 3, 3, 3, 5, 680, 260, 180),
    (9, 'Tide Leviathan', 3, 3, 3, 0, 4, 3, 3, 8, 1360, 520, 360),
    (19, 'Moss Golem', 1, 5, 1, 0, 3, 4, 1, 4, 700, 150, 200), (25, 'Reef Crab', 3, 3, 1, 0, 1, 3, 3, 2, 250, 90, 110),
    (28, 'Ember Fox', 1, 1, 1, 0, 1, 1, 1, 2, 240, 100, 70), (31, 'Breeze Bat', 2, 2, 1, 0, 1, 2, 2, 2, 220, 95, 60),
    (64, 'Stone Turtle', 1, 5, 1, 0, 2, 4, 1, 3, 400, 80, 150), (244, 'Elder Drake', 1, 4, 3, 0, 5, 4, 1, 10, 2000, 700, 500),
    (265, 'Wind Sprite', 2, 5, 1, 0, 2, 2, 2, 3, 280, 120, 70), (268, 'Rock Ogre', 3, 1, 1, 0, 2, 3, 3, 3, 360, 140, 100),
    (271, 'Spark Imp', 1, 5, 1, 0, 2, 1, 1, 3, 300, 130, 80),
    (101, 'Green Slime', 1, 5, 1, 0, 1, 1, 1, 1, 150, 50, 30), (102, 'Red Slime', 1, 5, 1, 0, 1, 1, 1, 1, 180, 60, 30),
    (103, 'King Slime', 1, 5, 2, 0, 3, 4, 1, 5, 900, 150, 120))
INSERT INTO monster SELECT id, id, 1, CAST(id AS TEXT), stage, next, name, name || ' of the meadows.', 'Hello!',
    type, race, 1, 1, 1, 1.0, 1, rarity, type, ability, leader, cost, 1.0,
    hp, hp * 3, atk, atk * 3, def, def * 3, 100 * stage, 50 * stage, 80 * stage, 1.0, 1.5,
    0, 0, 0, 0, 0, 0, 0.0, 0.0, 0, 0, 0, 0, 1, 1 FROM m;
-- Quest drops: a beaten Green Slime brings one along, a Red Slime a Growth Seed.
UPDATE monster SET drop_monster_id = 101 WHERE id = 101;
UPDATE monster SET drop_item_id = 1 WHERE id = 102;

CREATE TABLE monster_attack (id INTEGER PRIMARY KEY, monster_attack_type INTEGER, monster_attack_effect INTEGER, monster_attack_damage REAL);
INSERT INTO monster_attack VALUES (1, 1, 1, 1.0), (2, 1, 2, 0.9), (3, 1, 3, 1.1), (4, 2, 1, 0.8), (5, 3, 1, 0.6);
CREATE TABLE monster_ability (id INTEGER PRIMARY KEY, monster_ability_name TEXT, monster_ability_detail TEXT,
    monster_ability_type INTEGER, monster_ability_interval INTEGER, monster_ability_wait INTEGER,
    monster_ability_range_id INTEGER, monster_ability_effect_id INTEGER);
INSERT INTO monster_ability VALUES (1, 'Flame Fang', 'Bites one enemy.', 0, 3, 1, 1, 1),
    (2, 'Gust', 'Hits a row of enemies.', 0, 3, 1, 2, 1), (3, 'Splash', 'Hits one enemy.', 0, 3, 1, 1, 1),
    (4, 'Heal', 'Heals the team.', 1, 4, 1, 2, 2);
CREATE TABLE monster_ability_range (id INTEGER PRIMARY KEY, monster_ability_range TEXT, monster_ability_camera_near TEXT,
    monster_ability_masu_count INTEGER, monster_ability_view_position INTEGER);
INSERT INTO monster_ability_range VALUES (1, '1', '0', 1, 0), (2, '1,2,3', '0', 3, 0);
CREATE TABLE monster_ability_range_position (monster_ability_range_id INTEGER, monster_ability_range_position INTEGER,
    monster_ability_range_correction INTEGER);
INSERT INTO monster_ability_range_position VALUES (1, 1, 100), (2, 1, 100), (2, 2, 100), (2, 3, 100);
CREATE TABLE monster_ability_type (monster_ability_type INTEGER, monster_ability_type_name_id INTEGER, monster_ability_type_detail TEXT);
INSERT INTO monster_ability_type VALUES (0, 1, 'Deals damage.'), (1, 2, 'Restores HP.');
CREATE TABLE monster_ability_type_name (id INTEGER PRIMARY KEY, monster_ability_type_name TEXT);
INSERT INTO monster_ability_type_name VALUES (1, 'Attack'), (2, 'Recovery');
CREATE TABLE monster_ability_effect (id INTEGER PRIMARY KEY, monster_ability_effect_nm_type INTEGER,
    monster_ability_effect_start_time TEXT, monster_ability_effect_damage_type INTEGER,
    monster_ability_effect_move_count INTEGER, monster_ability_effect_number INTEGER,
    monster_ability_effect_hit_number INTEGER, monster_ability_effect_se INTEGER, monster_ability_effect_hit_se INTEGER,
    monster_ability_camera1 TEXT, monster_ability_camera2 TEXT, monster_ability_second REAL);
INSERT INTO monster_ability_effect VALUES (1, 1, '0.5', 0, 0, 1, 1, 1, 1, '', '', 1.0), (2, 2, '0.5', 1, 0, 2, 1, 2, 2, '', '', 1.0);
CREATE TABLE monster_ability_effect_nm (monster_ability_effect_nm_type INTEGER, evolution_stage INTEGER,
    monster_ability_effect_n REAL, monster_ability_effect_m REAL);
INSERT INTO monster_ability_effect_nm VALUES (1, 1, 1.5, 0.0), (1, 2, 2.0, 0.0), (1, 3, 2.5, 0.0),
    (2, 1, 0.2, 0.0), (2, 2, 0.3, 0.0), (2, 3, 0.4, 0.0);
CREATE TABLE monster_ability_effect_damage (monster_ability_effect_damage_type INTEGER,
    monster_ability_effect_damage_time REAL, monster_ability_effect_damage_correction REAL);
INSERT INTO monster_ability_effect_damage VALUES (0, 0.0, 1.0), (1, 0.5, 1.0);
CREATE TABLE monster_leader_skill (monster_leader_skill_id INTEGER PRIMARY KEY, monster_leader_skill_name TEXT,
    monster_leader_skill_detail TEXT);
INSERT INTO monster_leader_skill VALUES (1, 'Blaze Lead', 'Attack +10%.'), (2, 'Wind Lead', 'Speed +10%.'), (3, 'Tide Lead', 'HP +10%.');
CREATE TABLE monster_leader_skill_effect (leader_skill_id INTEGER, effect_type INTEGER, effect_m INTEGER, effect_n REAL);
INSERT INTO monster_leader_skill_effect VALUES (1, 1, 0, 1.1), (2, 2, 0, 1.1), (3, 3, 0, 1.1);
CREATE TABLE monster_evolution_item (monster_id INTEGER, evolution_item_id INTEGER);
INSERT INTO monster_evolution_item VALUES (1, 1), (1, 2), (4, 1), (4, 3), (7, 1), (7, 4);

-- Player
CREATE TABLE player_body (id INTEGER PRIMARY KEY, player_body_name TEXT, enable_date TEXT, disable_date TEXT,
    detail TEXT, ability_id INTEGER, speed REAL);
INSERT INTO player_body VALUES (1, 'Traveller', '2000-01-01 00:00:00', '2099-12-31 23:59:59', 'A young tamer.', 1, 1.0),
    (2, 'Knight', '2000-01-01 00:00:00', '2099-12-31 23:59:59', 'A tamer in armour.', 4, 1.0);
CREATE TABLE level (id INTEGER PRIMARY KEY, level INTEGER, exp INTEGER);
WITH RECURSIVE l(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM l WHERE n < 99)
INSERT INTO level SELECT n, n, (n - 1) * (n - 1) * 100 FROM l;
CREATE TABLE level_takt (id INTEGER PRIMARY KEY, level INTEGER);
INSERT INTO level_takt VALUES (1, 1), (2, 10), (3, 20), (4, 30), (5, 40);
CREATE TABLE player_set (id INTEGER PRIMARY KEY, player_body_id INTEGER, sex INTEGER, player_takt_id INTEGER,
    member_icon_x INTEGER, member_icon_y INTEGER, list_icon_x INTEGER, list_icon_y INTEGER,
    battle_icon_x INTEGER, battle_icon_y INTEGER, ability_icon_x INTEGER, ability_icon_y INTEGER);
WITH b(body) AS (VALUES (1), (2)), s(sex) AS (VALUES (1), (2)), t(takt) AS (VALUES (1), (2), (3), (4), (5))
INSERT INTO player_set SELECT (body - 1) * 10 + (sex - 1) * 5 + takt, body, sex, takt, 0, 0, 0, 0, 0, 0, 0, 0 FROM b, s, t;

-- Quests
CREATE TABLE quest_mainland (id INTEGER PRIMARY KEY, quest_mainland_name TEXT, quest_type INTEGER, quest_type_event_type INTEGER);
INSERT INTO quest_mainland VALUES (1, 'Green Plains', 0, 0), (2, 'Blue Coast', 0, 0), (3, 'Weekday Ruins', 1, 0), (4, 'Festival Isle', 2, 0);
CREATE TABLE quest_area (id INTEGER PRIMARY KEY, quest_mainland_id INTEGER, open_quest_sub_id INTEGER, quest_area_name TEXT,
    quest_area_detail TEXT, quest_map_id INTEGER, quest_teaser_id INTEGER, play_week TEXT,
    quest_map_background_angle INTEGER, quest_map_field_angle INTEGER, quest_random_ids TEXT, pos_x REAL, pos_y REAL,
    default_open_flag INTEGER);
INSERT INTO quest_area VALUES (1, 1, 0, 'Meadow', 'Soft grass.', 1, 1, '0,1,2,3,4,5,6', 0, 0, '', 0.0, 0.0, 1),
    (2, 1, 0, 'Forest', 'Tall trees.', 1, 2, '0,1,2,3,4,5,6', 0, 0, '', 100.0, 50.0, 0),
    (3, 2, 0, 'Beach', 'Warm sand.', 2, 3, '0,1,2,3,4,5,6', 0, 0, '', 0.0, 0.0, 0),
    (4, 3, 0, 'Old Gate', 'Open every day.', 3, 4, '0,1,2,3,4,5,6', 0, 0, '', 0.0, 0.0, 1);
-- The event land's area (Festival Isle), its quest event below.
INSERT INTO quest_area VALUES (5, 4, 0, 'Arena', 'The festival fights.', 4, 5, '0,1,2,3,4,5,6', 0, 0, '', 0.0, 0.0, 1);
CREATE TABLE quest (id INTEGER PRIMARY KEY, quest_mainland_id INTEGER, quest_area_id INTEGER, name TEXT,
    use_action_point INTEGER, battle_count INTEGER, difficulty INTEGER, next_quest_id INTEGER, next_quest_sub_id INTEGER,
    quest_action_type INTEGER, quest_open_date TEXT, quest_end_date TEXT);
INSERT INTO quest VALUES (1, 1, 1, 'First Steps', 2, 2, 1, 2, 0, 0, '2000-01-01 00:00:00', '2099-12-31 23:59:59'),
    (2, 1, 1, 'Slime Hill', 3, 3, 1, 3, 0, 0, '2000-01-01 00:00:00', '2099-12-31 23:59:59'),
    (3, 1, 1, 'Meadow Boss', 3, 3, 2, 4, 0, 0, '2000-01-01 00:00:00', '2099-12-31 23:59:59'),
    (4, 1, 2, 'Forest Path', 4, 3, 2, 5, 0, 0, '2000-01-01 00:00:00', '2099-12-31 23:59:59'),
    (5, 1, 2, 'Deep Forest', 5, 4, 3, 6, 0, 1, '2000-01-01 00:00:00', '2099-12-31 23:59:59'),
    (6, 2, 3, 'Shore Line', 5, 4, 3, 0, 0, 0, '2000-01-01 00:00:00', '2099-12-31 23:59:59'),
    (7, 3, 4, 'Gate Keeper', 10, 3, 4, 0, 0, 0, '2000-01-01 00:00:00', '2099-12-31 23:59:59');
-- The event area's quest, one floor that beats a starter team: quest/start's enemy of floor 1 is the monster at
-- (quest id + 1) % 21 of the 21 of rarity <= 5 by id, the Elder Drake (at level 5).
INSERT INTO quest VALUES (16, 4, 5, 'Dragon Festival', 3, 1, 5, 0, 0, 0, '2000-01-01 00:00:00', '2099-12-31 23:59:59');
CREATE TABLE quest_action_type (id INTEGER PRIMARY KEY, label TEXT, quest_action_type INTEGER, quest_action_turn_num INTEGER,
    quest_action_value REAL, action_effect_id INTEGER);
INSERT INTO quest_action_type VALUES (1, 'Poison mist', 1, 3, 0.1, 1);
CREATE TABLE quest_area_bonus (id INTEGER PRIMARY KEY, quest_area_id INTEGER, item_type INTEGER, item_id INTEGER, count INTEGER, num INTEGER);
INSERT INTO quest_area_bonus VALUES (1, 1, 3, 0, 1000, 1), (2, 2, 5, 0, 1, 1), (3, 3, 2, 1, 1, 1);
CREATE TABLE field (id INTEGER PRIMARY KEY, name TEXT, field_type INTEGER, attack_count REAL, defense_count REAL, cure_count REAL);
INSERT INTO field VALUES (1, 'Grass', 1, 1.0, 1.0, 1.0), (2, 'Water', 2, 1.1, 0.9, 1.0), (3, 'Rock', 3, 0.9, 1.1, 1.0);

-- Formations: 25 formations, each with positions 1..15 on a 3x5 grid.
CREATE TABLE formation_type_effect (id INTEGER PRIMARY KEY, formation_type_effect_name TEXT,
    formation_type_effect_attack_count REAL, formation_type_effect_defense_count REAL, formation_type_effect_cure_count REAL);
INSERT INTO formation_type_effect VALUES (1, 'Attack', 1.1, 1.0, 1.0), (2, 'Guard', 1.0, 1.1, 1.0), (3, 'Support', 1.0, 1.0, 1.1);
CREATE TABLE formation_monster_race_effect (id INTEGER PRIMARY KEY, formation_monster_race_effect_name TEXT,
    formation_monster_race_effect_attack_count REAL, formation_monster_race_effect_defense_count REAL,
    formation_monster_race_effect_cure_count REAL);
INSERT INTO formation_monster_race_effect VALUES (1, 'Kinship', 1.05, 1.05, 1.0);
CREATE TABLE formation (id INTEGER PRIMARY KEY, sub_id INTEGER, formation_name TEXT, formation_detail TEXT,
    formation_type_id INTEGER, monster_race_id INTEGER, formation_level INTEGER, formation_monster_race_effect_type_id INTEGER);
WITH RECURSIVE f(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM f WHERE n < 25)
INSERT INTO formation SELECT n, n, 'Formation ' || n, 'Formation number ' || n || '.', (n - 1) % 3 + 1, (n - 1) % 5 + 1, 1, 1 FROM f;
CREATE TABLE formation_position_effect (id INTEGER PRIMARY KEY, formation_position_effect_name TEXT,
    formation_position_effect_attack_count REAL, formation_position_effect_defense_count REAL,
    formation_position_effect_cure_count REAL);
INSERT INTO formation_position_effect VALUES (1, 'None', 1.0, 1.0, 1.0), (2, 'Front', 1.1, 0.9, 1.0);
CREATE TABLE formation_position (id INTEGER PRIMARY KEY, formation_id INTEGER, formation_position INTEGER,
    formation_line INTEGER, formation_position_leader_flag INTEGER, formation_position_effect_id INTEGER);
WITH RECURSIVE f(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM f WHERE n < 25),
    p(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM p WHERE n < 15)
INSERT INTO formation_position SELECT (f.n - 1) * 15 + p.n, f.n, p.n, (p.n - 1) / 5 + 1,
    CASE WHEN p.n = (CASE f.n WHEN 21 THEN 7 WHEN 23 THEN 12 ELSE 1 END) THEN 1 ELSE 0 END,
    CASE WHEN p.n <= 5 THEN 2 ELSE 1 END FROM f, p;
CREATE TABLE formation_book_bonus (id INTEGER PRIMARY KEY, monster_race_id INTEGER, bonus_num INTEGER, formation_id INTEGER);
INSERT INTO formation_book_bonus VALUES (1, 1, 3, 2), (2, 2, 3, 3), (3, 3, 3, 4), (4, 5, 3, 5);
-- A book bonus's formation needs no user level (the formation dialog tells it as a book bonus).
UPDATE formation SET formation_level = 0 WHERE id IN (SELECT formation_id FROM formation_book_bonus);

-- Items, gacha, shop, texts
CREATE TABLE item (id INTEGER PRIMARY KEY, resource_id TEXT, item_type INTEGER, name TEXT, detail TEXT, item_rarity INTEGER, sell_price INTEGER);
INSERT INTO item VALUES (1, '1', 1, 'Growth Seed', 'Used for evolution.', 1, 100), (2, '2', 1, 'Fire Stone', 'Used for evolution.', 2, 200),
    (3, '3', 1, 'Wind Stone', 'Used for evolution.', 2, 200), (4, '4', 1, 'Water Stone', 'Used for evolution.', 2, 200);
CREATE TABLE gacha_master (gacha_id INTEGER PRIMARY KEY, gacha_type INTEGER, detail TEXT, count INTEGER, event_id INTEGER,
    sprite_name TEXT, button_sprite_name TEXT, link_url TEXT, payment_type INTEGER, value INTEGER,
    enable_date TEXT, disable_date TEXT, priority INTEGER);
INSERT INTO gacha_master VALUES (1, 1, 'Friend gacha', 1, 0, 'gacha_friend', 'button_friend', 'webview/help', 1, 200, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 2),
    (2, 2, 'Rare gacha', 1, 0, 'gacha_rare', 'button_rare', 'webview/help', 2, 5, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 1),
    (3, 2, 'Rare gacha x10', 10, 0, 'gacha_rare', 'button_rare10', 'webview/help', 2, 50, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 1),
    (4, 0, 'Tutorial gacha', 1, 0, 'gacha_tutorial', 'button_rare', 'webview/help', 0, 1, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 0);
-- The gacha screen (J10): the friend-point ten-draw beside the single one, a step-up gacha (coins, gacha/getStepInfo),
-- an event-point gacha (the raid event 3's points), a first-time gacha (shown while gacha_first_flag), a gacha paid with premium
-- tickets (shown while the user holds one) and a limited gacha (shown while gacha_limit lasts); one closed gacha.
INSERT INTO gacha_master VALUES (5, 1, 'Friend gacha x10', 10, 0, 'gacha_friend', 'button_friend10', 'webview/help', 1, 2000, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 2),
    (6, 6, 'Step-up gacha', 1, 0, 'gacha_stepup', 'button_stepup', '', 2, 3, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 3),
    (7, 5, 'Event gacha', 1, 3, 'gacha_event', 'button_event', '', 3, 10, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 4),
    (8, 3, 'First-time gacha', 1, 0, 'gacha_first', 'button_first', '', 2, 1, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 0),
    (9, 2, 'Premium ticket gacha', 1, 0, 'gacha_premium', 'button_premium', '', 0, 2, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 5),
    (10, 4, 'Limited gacha', 1, 0, 'gacha_limited', 'button_limited', '', 2, 5, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 6),
    (11, 1, 'Old friend gacha', 1, 0, 'gacha_old', 'button_friend', '', 1, 100, '2000-01-01 00:00:00', '2000-01-08 00:00:00', 7);
CREATE TABLE gacha_ticket (type INTEGER PRIMARY KEY, use_type INTEGER, resource_id INTEGER, name TEXT);
INSERT INTO gacha_ticket VALUES (1, 1, 1, 'Free rare ticket'), (2, 0, 2, 'Premium ticket');
CREATE TABLE gacha_pick_up_monster (monster_id INTEGER, open_date TEXT, end_date TEXT);
INSERT INTO gacha_pick_up_monster VALUES (244, '2000-01-01 00:00:00', '2099-12-31 23:59:59');
-- The gacha screen's pick-ups (J10): a second one showing, one whose days are over.
INSERT INTO gacha_pick_up_monster VALUES (9, '2000-01-01 00:00:00', '2099-12-31 23:59:59'), (6, '2000-01-01 00:00:00', '2000-01-08 00:00:00');
CREATE TABLE shop (id INTEGER PRIMARY KEY, shop_type INTEGER, product_id TEXT, beast_stone_count INTEGER, price INTEGER, twprice INTEGER);
INSERT INTO shop VALUES (1, 0, 'stone_001', 1, 100, 30), (2, 0, 'stone_006', 6, 500, 150), (3, 1, 'stone_001', 1, 100, 30), (4, 1, 'stone_006', 6, 500, 150);
CREATE TABLE banner (id INTEGER PRIMARY KEY, sprite_name TEXT, link_url TEXT, banner_type INTEGER, type_id INTEGER,
    transitions_type INTEGER, open_date TEXT, end_date TEXT, os_type INTEGER);
INSERT INTO banner VALUES (1, 'banner_old', 'webview/help', 0, 0, 1, '2000-01-01 00:00:00', '2000-01-02 00:00:00', -1),
    (2, 'banner_event', 'webview/event', 1, 0, 1, '2000-01-01 00:00:00', '2099-12-31 23:59:59', -1),
    (3, 'banner_sub', 'SceneGacha', 2, 0, 2, '2000-01-01 00:00:00', '2099-12-31 23:59:59', -1);
CREATE TABLE serial (id INTEGER PRIMARY KEY, os_type INTEGER, serial_type INTEGER, name TEXT, detail TEXT, detail2 TEXT,
    api_path TEXT, open_date TEXT, end_date TEXT);
INSERT INTO serial VALUES (1, -1, 1, 'Invitation', 'Enter a friend''s ID.', 'Both get a gift.', 'invite/setId/', '2000-01-01', '2099-12-31');
-- Account: a campaign serial posted to its api_path; the bonus of each serial by its code (the server's
-- table: the invitation's has no code); their present text and refusals at the end.
INSERT INTO serial VALUES (2, -1, 2, 'Campaign code', 'Enter the code of the campaign.', 'Once per player.', 'serial/setBonus/', '2000-01-01', '2099-12-31');
CREATE TABLE serial_bonus (id INTEGER PRIMARY KEY, serial_id INTEGER, code TEXT, item_type INTEGER, item_id INTEGER, count INTEGER, num INTEGER);
INSERT INTO serial_bonus VALUES (1, 1, '', 5, 0, 5, 1), (2, 2, 'KNIGHT2026', 10, 2, 1, 1), (3, 2, 'KNIGHT2026', 3, 0, 1000, 1);
CREATE TABLE error_text (error_code INTEGER PRIMARY KEY, text TEXT);
INSERT INTO error_text VALUES (30001, 'Please update the app.'), (40020, 'Not enough to pay for this.'),
    (49003, 'The server is under maintenance.'), (49009, 'A new version of the app is out.'),
    (49011, 'The game data has been updated.'), (49010, 'This account is suspended.');
CREATE TABLE present_text (type INTEGER PRIMARY KEY, text TEXT);
INSERT INTO present_text VALUES (1, 'Login bonus'), (2, 'Quest reward'), (3, 'From the team');

-- Events, achievements, login bonus, timers
CREATE TABLE event (event_id INTEGER PRIMARY KEY, type INTEGER, enable_date TEXT, disable_date TEXT);
INSERT INTO event VALUES (1, 1, '2000-01-01 00:00:00', '2000-01-08 00:00:00');
CREATE TABLE achieve (id INTEGER PRIMARY KEY, sub_id INTEGER, name TEXT, detail TEXT, achieve_type INTEGER, achieve_tab INTEGER,
    count INTEGER, option_id INTEGER);
INSERT INTO achieve VALUES (1, 1, 'Explorer', 'Clear 3 quests.', 1, 0, 3, 0), (2, 2, 'Collector', 'Get 10 monsters.', 4, 1, 10, 0),
    (3, 3, 'Regular', 'Log in 7 days.', 5, 2, 7, 0), (4, 4, 'First steps', 'Clear quest 1.', 3, 0, 1, 1),
    (5, 5, 'Keeper', 'Get 5 monsters.', 4, 1, 5, 0), (6, 6, 'Newcomer', 'Log in once.', 5, 2, 1, 0);
CREATE TABLE achieve_bonus (id INTEGER PRIMARY KEY, achieve_id INTEGER, item_type INTEGER, item_id INTEGER, count INTEGER, num INTEGER);
INSERT INTO achieve_bonus VALUES (1, 1, 3, 0, 1000, 1), (2, 2, 5, 0, 1, 1), (3, 3, 4, 0, 50, 1), (4, 4, 2, 1, 1, 1),
    (5, 5, 4, 0, 20, 1), (6, 6, 3, 0, 500, 1);
INSERT INTO present_text VALUES (4, 'Achievement reward');
INSERT INTO error_text VALUES (40022, 'This achievement is not reached yet, or already claimed.');
CREATE TABLE quest_event_master (id INTEGER PRIMARY KEY, quest_event_name TEXT, quest_event_detail TEXT, quest_area_ids INTEGER,
    banner_id INTEGER, quest_event_get_open_date TEXT, quest_event_get_end_date TEXT);
INSERT INTO quest_event_master VALUES (1, 'Spring Hunt', 'Old event.', 2, 1, '2000-01-01 00:00:00', '2000-01-08 00:00:00'),
    (2, 'Meadow Days', 'Play the quests of the Meadow.', 1, 1, '2000-01-01 00:00:00', '2099-12-31 23:59:59');
-- The event land's event: its area shows the quest screen's reward button.
INSERT INTO quest_event_master VALUES (3, 'Festival Days', 'Beat the festival dragon.', 5, 1, '2000-01-01 00:00:00', '2099-12-31 23:59:59');
CREATE TABLE quest_event (id INTEGER PRIMARY KEY, sub_id INTEGER, quest_event_master_id INTEGER, name TEXT, detail TEXT,
    quest_event_type INTEGER, quest_event_tab INTEGER, count INTEGER, option_id INTEGER);
-- Meadow Hunter's 6 monsters: two clears of First Steps (three enemies each), as ten action points allow.
INSERT INTO quest_event VALUES (1, 1, 1, 'Hunter', 'Clear the event quest.', 1, 0, 1, 0),
    (2, 1, 2, 'Slime Tamer', 'Clear Slime Hill once.', 1, 0, 1, 2), (3, 2, 2, 'Meadow Regular', 'Clear First Steps 3 times.', 1, 0, 3, 1),
    (4, 3, 2, 'Meadow Hunter', 'Defeat 6 monsters in the Meadow.', 7, 0, 6, 1);
INSERT INTO quest_event VALUES (5, 1, 3, 'Dragon Slayer', 'Clear Dragon Festival once.', 1, 0, 1, 16);
CREATE TABLE quest_event_bonus (id INTEGER PRIMARY KEY, quest_event_id INTEGER, item_type INTEGER, item_id INTEGER, count INTEGER, num INTEGER);
INSERT INTO quest_event_bonus VALUES (1, 1, 3, 0, 500, 1), (2, 2, 3, 0, 300, 1), (3, 3, 4, 0, 30, 1), (4, 4, 2, 1, 1, 1);
INSERT INTO quest_event_bonus VALUES (5, 5, 3, 0, 1000, 1);
INSERT INTO present_text VALUES (5, 'Event reward');
INSERT INTO error_text VALUES (40023, 'This event reward is not reached yet, or already claimed.');
CREATE TABLE login_stamp_bonus (id INTEGER PRIMARY KEY, login_stamp_id INTEGER, stamp_number INTEGER, item_type INTEGER,
    item_id INTEGER, count INTEGER, num INTEGER);
INSERT INTO login_stamp_bonus VALUES (1, 1, 1, 3, 0, 1000, 1), (2, 1, 2, 4, 0, 20, 1), (3, 1, 3, 2, 1, 1, 1),
    (4, 1, 4, 3, 0, 2000, 1), (5, 1, 5, 7, 0, 1, 1), (6, 1, 6, 1, 19, 1, 1), (7, 1, 7, 5, 0, 1, 1);
CREATE TABLE login_stamp_complete_bonus (id INTEGER PRIMARY KEY, login_stamp_id INTEGER, stamp_number INTEGER, item_type INTEGER,
    item_id INTEGER, count INTEGER, num INTEGER);
INSERT INTO login_stamp_complete_bonus VALUES (1, 1, 0, 6, 1, 1, 1);
CREATE TABLE point_interval (point_type INTEGER PRIMARY KEY, interval INTEGER);
INSERT INTO point_interval VALUES (0, 300), (1, 1800);

-- Raid (one boss; its event above is over)
CREATE TABLE raid (raid_id INTEGER PRIMARY KEY, monster_id INTEGER, position INTEGER, camera_angle INTEGER, quest_area_id INTEGER);
INSERT INTO raid VALUES (1, 244, 8, 0, 2);
CREATE TABLE raid_status (raid_id INTEGER, lv INTEGER, max_hp INTEGER, attack INTEGER, defense INTEGER, ability_rate REAL,
    limit_turn INTEGER, point_rate REAL, bonus_point INTEGER, first_bonus_point INTEGER, continue_attack_up REAL);
INSERT INTO raid_status VALUES (1, 1, 50000, 800, 300, 0.2, 10, 1.0, 100, 500, 1.1), (1, 2, 80000, 1000, 400, 0.25, 10, 1.2, 150, 700, 1.1);
CREATE TABLE raid_parts (parts_id INTEGER PRIMARY KEY, raid_id INTEGER, position INTEGER, monster_id INTEGER, ability_use_probability INTEGER);
INSERT INTO raid_parts VALUES (1, 1, 3, 103, 30);
CREATE TABLE raid_parts_status (parts_id INTEGER, lv INTEGER, max_hp INTEGER, attack INTEGER, defense INTEGER, ability_rate REAL);
INSERT INTO raid_parts_status VALUES (1, 1, 10000, 300, 100, 0.3), (1, 2, 15000, 400, 150, 0.3);
CREATE TABLE raid_ability_effect_nm (id INTEGER PRIMARY KEY, raid_id INTEGER, effect_type INTEGER, n INTEGER, m REAL);
INSERT INTO raid_ability_effect_nm VALUES (1, 1, 1, 2, 1.5);
CREATE TABLE raid_chain_rate (event_id INTEGER, chain_count INTEGER, duration INTEGER);
INSERT INTO raid_chain_rate VALUES (1, 1, 600), (1, 2, 300);
-- Account: the serial bonus's present text and the refusals the serial screen shows.
INSERT INTO present_text VALUES (6, 'Serial bonus');
INSERT INTO error_text VALUES (40070, 'No player has this ID.'), (40071, 'This code has been used already.'),
    (40072, 'This code is not valid.');
-- Raid event now: event 3 of type 1 (raid; event 2 would play the collaboration's encounter direction) with its
-- chain durations; its points are those of the event-point gacha 7 (type 5: the game's start reads each type-5 gacha's
-- event as the user's event info, the raid's points and chain); raid 2 (its loading, NGUIRaidLoading2, is in the code), a small
-- boss of the Meadow (quests 1-3), met during the event.
INSERT INTO event VALUES (3, 1, '2000-01-01 00:00:00', '2099-12-31 23:59:59');
INSERT INTO raid_chain_rate VALUES (3, 1, 600), (3, 3, 300);
INSERT INTO raid VALUES (2, 244, 8, 0, 1);
INSERT INTO raid_status VALUES (2, 1, 1500, 300, 100, 0.2, 10, 1.0, 100, 500, 1.1);
INSERT INTO raid_parts VALUES (2, 2, 3, 103, 30);
INSERT INTO raid_parts_status VALUES (2, 1, 300, 100, 50, 0.3);
-- The raid boss's reward on its defeat: its master drops (itself, and a Growth Seed).
UPDATE monster SET drop_monster_id = 244, drop_item_id = 1 WHERE id = 244;
