/*
 * Checks that the game's JSON types match the shape of the server's replies and requests when
 * passed through the JsonFx reader and writer. Two tests give literal reply text to
 * JsonReader.Deserialize and assert on the typed containers it fills. The third serializes a
 * request object with JsonWriter and parses the output with System.Text.Json, so properties are
 * checked by name in the text itself. The tests share no state.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using JsonFx.Json;
using Xunit;

public class JsonTests
{
    // present/pickup's answer, read as m_SendPresentPick reads it; SocialPresentReceive's fields carry [JsonName].
    [Fact]
    public void PresentPickupReply_FillsTheReceiveContainer()
    {
        // Dates arrive as "yyyy-MM-dd HH:mm:ss" text, and the reply carries an "extra" object that
        // no assertion looks at; deserializing must still succeed with it present.
        string reply = @"{""status"":200,""code"":0,""value"":{
            ""rupee"":1500,""friend_point"":20,""beast_stone"":3,""beast_stone_lite"":1,""gacha_ticket"":0,
            ""result_present"":[{""id"":7,""user_id"":55,""action"":1,""item_id"":0,""item_type"":3,""count"":500,""num"":0,
                ""ability_lv"":1,""lv"":1,""user_present_id"":7,""limit_date"":""2014-05-01 12:30:00"",
                ""created"":""2014-04-01 10:00:00"",""updated"":""2014-04-01 10:00:00""}],
            ""user_monsters"":[{""user_monster_id"":41,""user_id"":55,""monster_id"":12,""monster_exp"":0,""ability_level"":1,
                ""add_attack"":0,""add_defense"":0,""favorite"":0,""created"":""2014-04-01 10:00:00"",""updated"":""2014-04-01 10:00:00""}],
            ""user_items"":[],""formation_book_bonus"":[4,9],""player_body_ids"":[],""extra"":{""x"":1}}}";

        SocialPresentReceiveDataJsonContainer container = JsonReader.Deserialize<SocialPresentReceiveDataJsonContainer>(reply);

        Assert.Equal(200, container.status);
        SocialPresentReceive value = container.value;
        Assert.Equal(1500, value.rupee);
        Assert.Equal(3, value.beast_stone);
        Assert.Equal(1, value.beast_stone_lite);
        // Assert.Single fails unless the list has exactly one element, and returns that element.
        SocialPresentData present = Assert.Single(value.result_present);
        Assert.Equal(3, present.item_type);
        Assert.Equal(500, present.count);
        Assert.Equal(0, present.num);
        // Both the date and the time of day must survive parsing; a parse that dropped the time
        // would give midnight and fail here.
        Assert.Equal(new DateTime(2014, 5, 1, 12, 30, 0), present.limit_date);
        Assert.Equal(12, Assert.Single(value.user_monsters).monster_id);
        // An empty JSON array must become an empty collection, because Assert.Empty throws on
        // null.
        Assert.Empty(value.user_items);
        Assert.Equal(new[] { 4, 9 }, value.formation_book_bonus);
        Assert.Empty(value.player_body_ids);
    }

    // An error answer has no value; the catch in m_SendPresentPick re-reads the same text for the code.
    [Fact]
    public void ErrorReply_GivesTheCodeAndNoValue()
    {
        string reply = @"{""status"":400,""code"":40010,""value"":null}";

        // The same text is read twice: once to show that a JSON null value becomes a null
        // property, and once through the plain response container to get the code.
        Assert.Null(JsonReader.Deserialize<SocialPresentReceiveDataJsonContainer>(reply).value);
        Assert.Equal(40010, JsonReader.Deserialize<SocialResponseJsonContainer>(reply).code);
    }

    // quest/restart's data field: nested objects and lists by field name, a missing side as null.
    [Fact]
    public void QuestContinueRequest_WritesFieldsByName()
    {
        SocialQuestContinue send = new SocialQuestContinue
        {
            quest_move_count = 3,
            monster_data = new SocialQuestContinue.m_Player
            {
                formation_id = 2,
                monster = new List<SocialQuestContinue.m_Monster>
                {
                    new SocialQuestContinue.m_Monster { monster_id = 12, monster_hp = 0, formation_position = 1 },
                },
            },
        };

        JsonElement data = JsonDocument.Parse(JsonWriter.Serialize(send)).RootElement;

        Assert.Equal(3, data.GetProperty("quest_move_count").GetInt32());
        JsonElement monster = data.GetProperty("monster_data").GetProperty("monster")[0];
        Assert.Equal(12, monster.GetProperty("monster_id").GetInt32());
        Assert.Equal(1, monster.GetProperty("formation_position").GetInt32());
        // enemy_monster_data is never set, so it must be written as an explicit null; GetProperty
        // throws if the writer left the key out.
        Assert.Equal(JsonValueKind.Null, data.GetProperty("enemy_monster_data").ValueKind);
    }
}
