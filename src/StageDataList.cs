// The game's stage data in its plainest working form: JSON strings that StageDataManager reads with JsonUtility.
public static class StageDataList
{
    /// <summary>
    /// Twenty-five JSON texts: stages 1 to 23, then the opening at position 24 and the ending at
    /// 25. Inside the verbatim strings each JSON quote is doubled, so an empty JSON string is
    /// written as four quote marks. The Nth ui entry has an id ending in N, and conditions call it
    /// GameObjectN. The item ids in get_item actions and DRAG conditions are all listed in
    /// ITEMS_DATA_JSON. Every wait action carries the state "Waiting" that Host.Busy watches, and
    /// the opening's last condition taps the GameObject33 that SceneBuilder adds to Title.
    /// </summary>
    public static readonly string[] STAGES_DATA_JSON =
    {
        // stage 1
        @"{""title"":[""ステージ1_タイトル１"",""ステージ1_タイトル２""],""hint"":[""ステージ1_ヒント１""],""report"":""ステージ1_日報"",""card"":""Card/Stage1"",""ui"":[
        {""id"":101,""fileName"":""s01_recorder"",""position"":{""x"":-2.5,""y"":2},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":102,""fileName"":""s01_door"",""position"":{""x"":2.5,""y"":-3},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":103,""fileName"":""s01_chief"",""position"":{""x"":-2.5,""y"":-5},""sortingOrder"":1}],
        ""conditionActionSet"":[
        {""condition"":[""TAP"",""GameObject2"","""",""2""],""actionList"":[{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se012""]},{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""1""]},{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""3""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""3"","""",""Stg1_2"",""20"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""1"",""true""]},{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se011b""]},{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""Stg1/Stg2/Stg12/Stg19_3"",""10"",""1,1""]}]}]}",
        // stage 2
        @"{""title"":[""ステージ2_タイトル１"",""ステージ2_タイトル２""],""hint"":[""ステージ2_ヒント１""],""report"":""ステージ2_日報"",""card"":""Card/Stage2"",""ui"":[
        {""id"":201,""fileName"":""s02_chief"",""position"":{""x"":0,""y"":3},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":202,""fileName"":""s02_book"",""position"":{""x"":-3,""y"":-4},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""Stg2_4"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""get_item"",""state"":"""",""parameters"":[""0"","""",""3""]},{""action"":""activate_object"",""state"":"""",""parameters"":[""2"","""",""false""]}]},
        {""condition"":[""DRAG"",""GameObject1"",""Item3"",""0""],""actionList"":[{""action"":""start_animation"",""state"":"""",""parameters"":[""1"","""",""Shake"",""1""]},{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""2""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}",
        // stage 3
        @"{""title"":[""ステージ3_タイトル１"",""ステージ3_タイトル２""],""hint"":[""ステージ3_ヒント１"",""ステージ3_ヒント２"",""ステージ3_ヒント３""],""report"":""ステージ3_日報"",""card"":""Card/Stage3"",""ui"":[
        {""id"":301,""fileName"":""s03_vending"",""position"":{""x"":-3,""y"":3},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":302,""fileName"":""s03_senior"",""position"":{""x"":2.5,""y"":0},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":303,""fileName"":""s03_oden"",""position"":{""x"":-2.5,""y"":-5},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""TAP"",""GameObject1"","""",""2""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""Stg3/Stg11_9"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""1"",""true""]},{""action"":""get_item"",""state"":"""",""parameters"":[""0"","""",""36""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""get_item"",""state"":"""",""parameters"":[""0"","""",""37""]},{""action"":""activate_object"",""state"":"""",""parameters"":[""3"","""",""false""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""2"","""",""Stg3_5"",""10"",""1,1""]}]},
        {""condition"":[""DRAG"",""GameObject2"",""Item36"",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""2"","""",""Stg3_7"",""10"",""1,1""]}]},
        {""condition"":[""DRAG"",""GameObject2"",""Item37"",""0""],""actionList"":[{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}",
        // stage 4
        @"{""title"":[""ステージ4_タイトル１"",""ステージ4_タイトル２""],""hint"":[""ステージ4_ヒント１"",""ステージ4_ヒント２"",""ステージ4_ヒント３""],""report"":""ステージ4_日報"",""card"":""Card/Stage4"",""ui"":[
        {""id"":401,""fileName"":""s04_smoker"",""position"":{""x"":0,""y"":2},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":402,""fileName"":""s04_arrow_r"",""position"":{""x"":4,""y"":-7},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":403,""fileName"":""s04_exit"",""screen"":2,""position"":{""x"":0,""y"":0},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":404,""fileName"":""s04_arrow_l"",""screen"":2,""position"":{""x"":-4,""y"":-7},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""move_screen"",""state"":"""",""parameters"":[""0"","""",""2"",""2""]}]},
        {""condition"":[""TAP"",""GameObject4"","""",""0""],""actionList"":[{""action"":""move_screen"",""state"":"""",""parameters"":[""0"","""",""1"",""1""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""Stg1/Stg2/Stg12/Stg19_3"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se012""]},{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""4""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}",
        // stage 5
        @"{""title"":[""ステージ5_タイトル１"",""ステージ5_タイトル２""],""hint"":[""ステージ5_ヒント１"",""ステージ5_ヒント２"",""ステージ5_ヒント３""],""report"":""ステージ5_日報"",""card"":""Card/Stage5"",""ui"":[
        {""id"":501,""fileName"":""s05_phone"",""position"":{""x"":0,""y"":0},""sortingOrder"":1,""text"":""Stg5_209""},
        {""id"":502,""fileName"":""s05_icon"",""position"":{""x"":4,""y"":7},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":503,""fileName"":""s05_tweet"",""position"":{""x"":0,""y"":-6},""sortingOrder"":1,""text"":""Stg5_245"",""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""1"",""true""]},{""action"":""settext_object"",""state"":"""",""parameters"":[""1"",""Stg5_12"",""0,0,0,1"",""0,0"",""0.1,40""]},{""action"":""setfont_object"",""state"":"""",""parameters"":[""1"","""",""WorkerGuide"",""center""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""2""],""actionList"":[{""action"":""typetext_object"",""state"":"""",""parameters"":[""3"","""",""Stg5_10""]},{""action"":""addtext_object"",""state"":"""",""parameters"":[""3"",""Stg5_212"",""0,0,0,1"",""0,-1.5"",""0.1,30""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""3"","""",""Stg5_11"",""10"",""1,1""]}]}]}",
        // stage 6
        @"{""title"":[""ステージ6_タイトル１"",""ステージ6_タイトル２""],""hint"":[""ステージ6_ヒント１"",""ステージ6_ヒント２"",""ステージ6_ヒント３""],""report"":""ステージ6_日報"",""card"":""Card/Stage6"",""ui"":[
        {""id"":601,""fileName"":""s06_request"",""position"":{""x"":0,""y"":3},""sortingOrder"":1,""text"":""Stg6_213""},
        {""id"":602,""fileName"":""s06_accept"",""position"":{""x"":-2.5,""y"":-3},""sortingOrder"":1,""text"":""Stg6_176"",""collider"":{""x"":2,""y"":2}},
        {""id"":603,""fileName"":""s06_delete"",""position"":{""x"":2.5,""y"":-3},""sortingOrder"":1,""text"":""Stg6_177"",""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""settext_object"",""state"":"""",""parameters"":[""1"",""Stg6_166"",""0,0,0,1"",""0,0"",""0.1,40""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""false"",""voice_fault""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""settext_object"",""state"":"""",""parameters"":[""1"",""Stg6_165"",""0,0,0,1"",""0,0"",""0.1,40""]},{""action"":""fadeout_object"",""state"":"""",""parameters"":[""2"","""",""true""]},{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""6""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}",
        // stage 7
        @"{""title"":[""ステージ7_タイトル１"",""ステージ7_タイトル２""],""hint"":[""ステージ7_ヒント１"",""ステージ7_ヒント２"",""ステージ7_ヒント３""],""report"":""ステージ7_日報"",""card"":""Card/Stage7"",""ui"":[
        {""id"":701,""fileName"":""s07_desk"",""position"":{""x"":-2.5,""y"":-1},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":702,""fileName"":""s07_shredder"",""position"":{""x"":2.5,""y"":-1},""sortingOrder"":1,""text"":""Stg7_218"",""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""TAP"",""GameObject1"","""",""2""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""Stg7_30"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""1"",""true""]},{""action"":""get_item"",""state"":"""",""parameters"":[""0"","""",""41""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""2"","""",""Stg7_35"",""10"",""1,1""]}]},
        {""condition"":[""DRAG"",""GameObject2"",""Item41"",""0""],""actionList"":[{""action"":""comment"",""state"":""NoWait"",""parameters"":[""2"","""",""Stg7_219"",""10"",""1,1""]},{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""11""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}",
        // stage 8
        @"{""title"":[""ステージ8_タイトル１"",""ステージ8_タイトル２""],""hint"":[""ステージ8_ヒント１"",""ステージ8_ヒント２""],""report"":""ステージ8_日報"",""card"":""Card/Stage8"",""ui"":[
        {""id"":801,""fileName"":""s08_folder"",""position"":{""x"":-2.5,""y"":3},""sortingOrder"":1,""text"":""Stg8_251"",""collider"":{""x"":2,""y"":2}},
        {""id"":802,""fileName"":""s08_folder"",""position"":{""x"":2.5,""y"":3},""sortingOrder"":1,""text"":""Stg8_252"",""collider"":{""x"":2,""y"":2}},
        {""id"":803,""fileName"":""s08_file"",""position"":{""x"":0,""y"":-3},""sortingOrder"":1,""text"":""Stg8_255"",""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""INIT"","""","""",""0""],""actionList"":[{""action"":""setalpha_object"",""state"":"""",""parameters"":[""3"","""",""0""]},{""action"":""set_trigger"",""state"":"""",""parameters"":[""3"","""",""false""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""Stg8_41"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""fadein_object"",""state"":"""",""parameters"":[""3"",""""]},{""action"":""set_layer_order"",""state"":"""",""parameters"":[""3"",""2"",""1""]},{""action"":""set_trigger"",""state"":"""",""parameters"":[""3"","""",""true""]},{""action"":""comment"",""state"":"""",""parameters"":[""2"","""",""Stg8_42"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""comment"",""state"":""NoWait"",""parameters"":[""3"","""",""Stg8_40"",""10"",""1,1""]},{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""8""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}",
        // stage 9
        @"{""title"":[""ステージ9_タイトル１"",""ステージ9_タイトル２""],""hint"":[""ステージ9_ヒント１"",""ステージ9_ヒント２"",""ステージ9_ヒント３""],""report"":""ステージ9_日報"",""card"":""Card/Stage9"",""ui"":[
        {""id"":901,""fileName"":""s09_sign"",""position"":{""x"":0,""y"":7},""sortingOrder"":1},
        {""id"":902,""fileName"":""s09_pond"",""position"":{""x"":0,""y"":1},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":903,""fileName"":""s09_boat"",""position"":{""x"":0,""y"":-6},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""2"","""",""Stg9_48"",""20"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se012""]},{""action"":""move_object"",""state"":"""",""parameters"":[""3"",""2"",""1"",""none""]},{""action"":""wait"",""state"":""Waiting"",""parameters"":[""0"","""",""1""]},{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""5""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}",
        // stage 10
        @"{""title"":[""ステージ10_タイトル１"",""ステージ10_タイトル２""],""hint"":[""ステージ10_ヒント１"",""ステージ10_ヒント２"",""ステージ10_ヒント３""],""report"":""ステージ10_日報"",""card"":""Card/Stage10"",""ui"":[
        {""id"":1001,""fileName"":""s10_monitor"",""position"":{""x"":0,""y"":3},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1002,""fileName"":""s10_keyboard"",""position"":{""x"":0,""y"":-4},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""INIT"","""","""",""0""],""actionList"":[{""action"":""start_animation_sprite"",""state"":""NoWait"",""parameters"":[""1"","""",""Sparkle""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""8""],""actionList"":[{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se012""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""Stg11/Stg12/Stg20-3_53"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""3"",""true""]},{""action"":""stop_animation_sprite"",""state"":"""",""parameters"":[""1"",""""]},{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se011b""]},{""action"":""comment"",""state"":"""",""parameters"":[""2"","""",""Stg16_206"",""10"",""1,1""]}]}]}",
        // stage 11
        @"{""title"":[""ステージ11_タイトル１"",""ステージ11_タイトル２""],""hint"":[""ステージ11_ヒント１"",""ステージ11_ヒント２"",""ステージ11_ヒント３""],""report"":""ステージ11_日報"",""card"":""Card/Stage11"",""ui"":[
        {""id"":1101,""fileName"":""s11_vending"",""position"":{""x"":-3,""y"":2},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1102,""fileName"":""s11_senior"",""position"":{""x"":3,""y"":2},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""TAP"",""GameObject1"","""",""2""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""Stg3/Stg11_9"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""1"",""true""]},{""action"":""get_item"",""state"":"""",""parameters"":[""0"","""",""250""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""2"","""",""Stg11/Stg12/Stg20-3_52"",""10"",""1,1""]}]},
        {""condition"":[""DRAG"",""GameObject2"",""Item250"",""0""],""actionList"":[{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""7""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}",
        // stage 12
        @"{""title"":[""ステージ12_タイトル１"",""ステージ12_タイトル２""],""hint"":[""ステージ12_ヒント１"",""ステージ12_ヒント２""],""report"":""ステージ12_日報"",""card"":""Card/Stage12"",""ui"":[
        {""id"":1201,""fileName"":""s12_arrow_r"",""position"":{""x"":4,""y"":-7},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1202,""fileName"":""s12_senior"",""position"":{""x"":-2,""y"":2},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1203,""fileName"":""s12_book"",""position"":{""x"":2,""y"":-3},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1204,""fileName"":""s12_door"",""screen"":2,""position"":{""x"":0,""y"":0},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1205,""fileName"":""s12_arrow_l"",""screen"":2,""position"":{""x"":-4,""y"":-7},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""move_screen"",""state"":"""",""parameters"":[""0"","""",""2"",""1""]}]},
        {""condition"":[""TAP"",""GameObject5"","""",""0""],""actionList"":[{""action"":""move_screen"",""state"":"""",""parameters"":[""0"","""",""1"",""1""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""2"","""",""Stg12_58"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""comment"",""state"":""NoWait"",""parameters"":[""2"","""",""Stg11/Stg12/Stg20-3_53"",""10"",""1,1""]},{""action"":""wait"",""state"":""Waiting"",""parameters"":[""0"","""",""1""]},{""action"":""stop_comment"",""state"":"""",""parameters"":[""2"",""""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""false"",""voice_fault""]}]},
        {""condition"":[""TAP"",""GameObject4"","""",""0""],""actionList"":[{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""12""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}",
        // stage 13
        @"{""title"":[""ステージ13_タイトル１"",""ステージ13_タイトル２""],""hint"":[""ステージ13_ヒント１"",""ステージ13_ヒント２""],""report"":""ステージ13_日報"",""card"":""Card/Stage13"",""ui"":[
        {""id"":1301,""fileName"":""s13_chat"",""position"":{""x"":0,""y"":3},""sortingOrder"":1,""text"":""Stg13_173"",""collider"":{""x"":2,""y"":2}},
        {""id"":1302,""fileName"":""s13_stamp"",""position"":{""x"":-2.5,""y"":-5},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1303,""fileName"":""s13_home"",""position"":{""x"":2.5,""y"":-5},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""INIT"","""","""",""0""],""actionList"":[{""action"":""vibrate"",""state"":"""",""parameters"":[""0"","""",""60""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""stop_coroutine"",""state"":"""",""parameters"":[""0"","""",""Vibrate""]},{""action"":""settext_object"",""state"":"""",""parameters"":[""1"",""Stg13_186"",""0,0,0,1"",""0,0"",""0.1,40""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""false"",""voice_fault""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""settext_object"",""state"":"""",""parameters"":[""1"",""Stg13_174"",""0,0,0,1"",""0,0"",""0.1,30""]},{""action"":""delete_object"",""state"":"""",""parameters"":[""2"",""""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""stop_coroutine"",""state"":"""",""parameters"":[""0"","""",""Vibrate""]},{""action"":""settext_object"",""state"":"""",""parameters"":[""1"",""Stg13_175"",""0,0,0,1"",""0,0"",""0.1,30""]},{""action"":""wait"",""state"":""Waiting"",""parameters"":[""0"","""",""1""]},{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""13""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}",
        // stage 14
        @"{""title"":[""ステージ14_タイトル１"",""ステージ14_タイトル２""],""hint"":[""ステージ14_ヒント１"",""ステージ14_ヒント２"",""ステージ14_ヒント３""],""report"":""ステージ14_日報"",""card"":""Card/Stage14"",""ui"":[
        {""id"":1401,""fileName"":""s14_painting"",""position"":{""x"":0,""y"":4},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1402,""fileName"":""s14_muffler"",""position"":{""x"":-3.5,""y"":-3},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1403,""fileName"":""s14_eyes"",""position"":{""x"":0,""y"":-3},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1404,""fileName"":""s14_hair"",""position"":{""x"":3.5,""y"":-3},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""INIT"","""","""",""0""],""actionList"":[{""action"":""changecolor_object"",""state"":"""",""parameters"":[""3"","""",""1"",""0.3"",""0.3""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""14""],""actionList"":[{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se012""]},{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""14""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""Stg17_120"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""1"",""true""]},{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se011b""]},{""action"":""setimage_object"",""state"":"""",""parameters"":[""2"","""",""1405""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""2"",""true""]},{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se011b""]},{""action"":""changecolor_object"",""state"":"""",""parameters"":[""3"","""",""1"",""1"",""1""]}]},
        {""condition"":[""TAP"",""GameObject4"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""3"",""true""]},{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se011b""]}]}]}",
        // stage 15
        @"{""title"":[""ステージ15_タイトル１"",""ステージ15_タイトル２""],""hint"":[""ステージ15_ヒント１"",""ステージ15_ヒント２""],""report"":""ステージ15_日報"",""card"":""Card/Stage15"",""ui"":[
        {""id"":1501,""fileName"":""s15_runner"",""position"":{""x"":-3,""y"":-4},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1502,""fileName"":""s15_block"",""position"":{""x"":3,""y"":-4},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1503,""fileName"":""s15_coin"",""position"":{""x"":0,""y"":3},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1504,""fileName"":""s15_sign"",""position"":{""x"":0,""y"":7},""sortingOrder"":1,""text"":""Stg15_178"",""collider"":{""x"":2,""y"":2}},
        {""id"":1505,""fileName"":""s15_coin"",""position"":{""x"":-3,""y"":3},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1506,""fileName"":""s15_coin"",""position"":{""x"":3,""y"":3},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1507,""fileName"":""s15_coin"",""position"":{""x"":-3,""y"":0},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1508,""fileName"":""s15_coin"",""position"":{""x"":0,""y"":0},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1509,""fileName"":""s15_coin"",""position"":{""x"":3,""y"":0},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""HIT"",""Item251"",""Item1501"",""32""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""5"",""true""]}]},
        {""condition"":[""HIT"",""Item251"",""Item1501"",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""5"",""true""]},{""action"":""comment"",""state"":""NoWait"",""parameters"":[""1"","""",""Stg15_134"",""10"",""1,1""]},{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""15""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""get_item"",""state"":"""",""parameters"":[""0"","""",""251""]},{""action"":""activate_object"",""state"":"""",""parameters"":[""3"","""",""false""]}]},
        {""condition"":[""TAP"",""GameObject5"","""",""0""],""actionList"":[{""action"":""get_item"",""state"":"""",""parameters"":[""0"","""",""251""]},{""action"":""activate_object"",""state"":"""",""parameters"":[""5"","""",""false""]}]},
        {""condition"":[""TAP"",""GameObject6"","""",""0""],""actionList"":[{""action"":""get_item"",""state"":"""",""parameters"":[""0"","""",""251""]},{""action"":""activate_object"",""state"":"""",""parameters"":[""6"","""",""false""]}]},
        {""condition"":[""TAP"",""GameObject7"","""",""0""],""actionList"":[{""action"":""get_item"",""state"":"""",""parameters"":[""0"","""",""251""]},{""action"":""activate_object"",""state"":"""",""parameters"":[""7"","""",""false""]}]},
        {""condition"":[""TAP"",""GameObject8"","""",""0""],""actionList"":[{""action"":""get_item"",""state"":"""",""parameters"":[""0"","""",""251""]},{""action"":""activate_object"",""state"":"""",""parameters"":[""8"","""",""false""]}]},
        {""condition"":[""TAP"",""GameObject9"","""",""0""],""actionList"":[{""action"":""get_item"",""state"":"""",""parameters"":[""0"","""",""251""]},{""action"":""activate_object"",""state"":"""",""parameters"":[""9"","""",""false""]}]},
        {""condition"":[""TAP_DOWN"",""GameObject2"","""",""0""],""actionList"":[{""action"":""move_object_to_touchpoint"",""state"":"""",""parameters"":[""1"",""""]}]},
        {""condition"":[""TAP"",""GameObject4"","""",""0""],""actionList"":[{""action"":""show_dialog"",""state"":"""",""parameters"":[""0"","""",""7"",""0""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""21"",""true""]},{""action"":""comment"",""state"":""NoWait"",""parameters"":[""1"","""",""Stg15_180"",""10"",""1,1""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""false"",""voice_fault""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""Stg15_179"",""10"",""1,1""]}]}]}",
        // stage 16
        @"{""title"":[""ステージ16_タイトル１"",""ステージ16_タイトル２""],""hint"":[""ステージ16_ヒント１"",""ステージ16_ヒント２"",""ステージ16_ヒント３""],""report"":""ステージ16_日報"",""card"":""Card/Stage16"",""ui"":[
        {""id"":1601,""fileName"":""s16_rulebook"",""position"":{""x"":0,""y"":6},""sortingOrder"":1},
        {""id"":1602,""fileName"":""s16_card"",""position"":{""x"":-2.5,""y"":-4},""sortingOrder"":1,""text"":""Stg16_163"",""collider"":{""x"":2,""y"":2}},
        {""id"":1603,""fileName"":""s16_rival"",""position"":{""x"":2.5,""y"":1},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""INIT"","""","""",""0""],""actionList"":[{""action"":""show_subtitle"",""state"":"""",""parameters"":[""1"","""",""Stg16_158"",""0,-1.5"",""0,0,0""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""1024""],""actionList"":[{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se012""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""3"","""",""Stg16_190"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""10"",""true""]},{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se011b""]},{""action"":""move_object_easing"",""state"":"""",""parameters"":[""2"",""3"",""1""]},{""action"":""settext_object"",""state"":"""",""parameters"":[""3"",""Stg16_201"",""0,0,0,1"",""0,0"",""0.1,40""]}]}]}",
        // stage 17
        @"{""title"":[""ステージ17_タイトル１"",""ステージ17_タイトル２""],""hint"":[""ステージ17_ヒント１"",""ステージ17_ヒント２"",""ステージ17_ヒント３""],""report"":""ステージ17_日報"",""card"":""Card/Stage17"",""ui"":[
        {""id"":1701,""fileName"":""s17_num0"",""position"":{""x"":-3.6,""y"":0},""sortingOrder"":1},
        {""id"":1702,""fileName"":""s17_num0"",""position"":{""x"":-1.2,""y"":0},""sortingOrder"":1},
        {""id"":1703,""fileName"":""s17_num0"",""position"":{""x"":1.2,""y"":0},""sortingOrder"":1},
        {""id"":1704,""fileName"":""s17_num0"",""position"":{""x"":3.6,""y"":0},""sortingOrder"":1},
        {""id"":1705,""fileName"":""s17_up"",""position"":{""x"":-3.6,""y"":2},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1706,""fileName"":""s17_up"",""position"":{""x"":-1.2,""y"":2},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1707,""fileName"":""s17_up"",""position"":{""x"":1.2,""y"":2},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1708,""fileName"":""s17_up"",""position"":{""x"":3.6,""y"":2},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1709,""fileName"":""s17_down"",""position"":{""x"":-3.6,""y"":-2},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1710,""fileName"":""s17_down"",""position"":{""x"":-1.2,""y"":-2},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1711,""fileName"":""s17_down"",""position"":{""x"":1.2,""y"":-2},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1712,""fileName"":""s17_down"",""position"":{""x"":3.6,""y"":-2},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1713,""fileName"":""s17_body"",""position"":{""x"":0,""y"":6},""sortingOrder"":1}],
        ""conditionActionSet"":[
        {""condition"":[""INIT"","""","""",""0""],""actionList"":[{""action"":""start_event_sp"",""state"":"""",""parameters"":[""4"",""3"",""25""]},{""action"":""start_event_sp"",""state"":"""",""parameters"":[""2"",""1"",""25""]}]},
        {""condition"":[""FLAG_CHANGE"","""","""",""2684357120""],""actionList"":[{""action"":""comment"",""state"":""NoWait"",""parameters"":[""13"","""",""Stg17_123"",""10"",""1,1""]},{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""9""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]},
        {""condition"":[""TAP"",""GameObject8"","""",""0""],""actionList"":[{""action"":""start_event_sp"",""state"":"""",""parameters"":[""4"",""8"",""18""]}]},
        {""condition"":[""TAP"",""GameObject12"","""",""0""],""actionList"":[{""action"":""start_event_sp"",""state"":"""",""parameters"":[""4"",""12"",""17""]}]},
        {""condition"":[""TAP"",""GameObject7"","""",""0""],""actionList"":[{""action"":""start_event_sp"",""state"":"""",""parameters"":[""3"",""7"",""20""]}]},
        {""condition"":[""TAP"",""GameObject11"","""",""0""],""actionList"":[{""action"":""start_event_sp"",""state"":"""",""parameters"":[""3"",""11"",""19""]}]},
        {""condition"":[""TAP"",""GameObject6"","""",""0""],""actionList"":[{""action"":""start_event_sp"",""state"":"""",""parameters"":[""2"",""6"",""22""]}]},
        {""condition"":[""TAP"",""GameObject10"","""",""0""],""actionList"":[{""action"":""start_event_sp"",""state"":"""",""parameters"":[""2"",""10"",""21""]}]},
        {""condition"":[""TAP"",""GameObject5"","""",""0""],""actionList"":[{""action"":""start_event_sp"",""state"":"""",""parameters"":[""1"",""5"",""24""]}]},
        {""condition"":[""TAP"",""GameObject9"","""",""0""],""actionList"":[{""action"":""start_event_sp"",""state"":"""",""parameters"":[""1"",""9"",""23""]}]}]}",
        // stage 18
        @"{""title"":[""ステージ18_タイトル１"",""ステージ18_タイトル２""],""hint"":[""ステージ18_ヒント１"",""ステージ18_ヒント２""],""report"":""ステージ18_日報"",""card"":""Card/Stage18"",""ui"":[
        {""id"":1801,""fileName"":""s18_board"",""position"":{""x"":0,""y"":5},""sortingOrder"":1,""text"":""Stg18_89""},
        {""id"":1802,""fileName"":""s18_bar"",""position"":{""x"":0,""y"":8.5},""scale"":{""x"":8,""y"":0.3,""z"":1},""sortingOrder"":1},
        {""id"":1803,""fileName"":""s18_answer"",""position"":{""x"":0,""y"":1},""sortingOrder"":1,""text"":""Stg18_90"",""collider"":{""x"":2,""y"":2}},
        {""id"":1804,""fileName"":""s18_answer"",""position"":{""x"":0,""y"":-2},""sortingOrder"":1,""text"":""Stg18_91"",""collider"":{""x"":2,""y"":2}},
        {""id"":1805,""fileName"":""s18_answer"",""position"":{""x"":0,""y"":-5},""sortingOrder"":1,""text"":""Stg18_92"",""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""INIT"","""","""",""0""],""actionList"":[{""action"":""start_timer"",""state"":"""",""parameters"":[""2"","""",""20"",""8""]},{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""11"",""true""]},{""action"":""start_event"",""state"":"""",""parameters"":[""0"","""",""FLAG_CHANGE""]}]},
        {""condition"":[""FLAG_CHANGE"","""","""",""2048""],""actionList"":[{""action"":""stop_timer"",""state"":"""",""parameters"":[""0"",""""]},{""action"":""stop_sound"",""state"":"""",""parameters"":[""0"",""""]},{""action"":""comment"",""state"":""NoWait"",""parameters"":[""1"","""",""Stg18_110"",""20"",""0,-2""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""false"",""voice_fault""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""stop_timer"",""state"":"""",""parameters"":[""0"",""""]},{""action"":""stop_sound"",""state"":"""",""parameters"":[""0"",""""]},{""action"":""comment"",""state"":""NoWait"",""parameters"":[""1"","""",""Stg18_109"",""20"",""0,-2""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]},
        {""condition"":[""TAP"",""GameObject4"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""11"",""true""]},{""action"":""stop_timer"",""state"":"""",""parameters"":[""0"",""""]},{""action"":""stop_sound"",""state"":"""",""parameters"":[""0"",""""]},{""action"":""comment"",""state"":""NoWait"",""parameters"":[""1"","""",""Stg18_111"",""20"",""0,-2""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""false"",""voice_fault""]}]},
        {""condition"":[""TAP"",""GameObject5"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""11"",""true""]},{""action"":""stop_timer"",""state"":"""",""parameters"":[""0"",""""]},{""action"":""stop_sound"",""state"":"""",""parameters"":[""0"",""""]},{""action"":""comment"",""state"":""NoWait"",""parameters"":[""1"","""",""Stg18_111"",""20"",""0,-2""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""false"",""voice_fault""]}]}]}",
        // stage 19
        @"{""title"":[""ステージ19_タイトル１"",""ステージ19_タイトル２""],""hint"":[""ステージ19_ヒント１"",""ステージ19_ヒント２"",""ステージ19_ヒント３""],""report"":""ステージ19_日報"",""card"":""Card/Stage19"",""ui"":[
        {""id"":1901,""fileName"":""s19_clock"",""position"":{""x"":0,""y"":5},""sortingOrder"":1},
        {""id"":1902,""fileName"":""s19_nine"",""position"":{""x"":-3,""y"":0},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":1903,""fileName"":""s19_recorder"",""position"":{""x"":2.5,""y"":-5},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""INIT"","""","""",""0""],""actionList"":[{""action"":""start_animation"",""state"":""NoWait"",""parameters"":[""1"","""",""Blink"",""1""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""16""],""actionList"":[{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se012""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""comment"",""state"":""NoWait"",""parameters"":[""1"","""",""Stg19_59"",""20"",""1,-1""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""false"",""voice_fault""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""4"",""true""]},{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se011b""]},{""action"":""change_position"",""state"":"""",""parameters"":[""2"",""1""]},{""action"":""stop_animation"",""state"":"""",""parameters"":[""1"",""""]}]}]}",
        // stage 20
        @"{""title"":[""ステージ20_タイトル１"",""ステージ20_タイトル２""],""hint"":[""ステージ20_ヒント１"",""ステージ20_ヒント２"",""ステージ20_ヒント３""],""report"":""ステージ20_日報"",""card"":""Card/Stage20"",""ui"":[
        {""id"":2001,""fileName"":""s20_chief"",""position"":{""x"":2,""y"":2},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":2002,""fileName"":""s20_papers"",""position"":{""x"":-2,""y"":-5},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""Stg20-1_62"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""get_item"",""state"":"""",""parameters"":[""0"","""",""42""]},{""action"":""activate_object"",""state"":"""",""parameters"":[""2"","""",""false""]}]},
        {""condition"":[""DRAG"",""GameObject1"",""Item42"",""0""],""actionList"":[{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se012""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}",
        // stage 21
        @"{""title"":[""ステージ21_タイトル１"",""ステージ21_タイトル２""],""hint"":[""ステージ21_ヒント１"",""ステージ21_ヒント２"",""ステージ21_ヒント３""],""report"":"""",""card"":""Card/Stage21"",""ui"":[
        {""id"":2101,""fileName"":""s21_pond"",""position"":{""x"":0,""y"":-4},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":2102,""fileName"":""s21_eye"",""position"":{""x"":0,""y"":5},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""TAP"",""GameObject1"","""",""2""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""Stg9/Stg20-2_51"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""1"",""true""]},{""action"":""get_item"",""state"":"""",""parameters"":[""0"","""",""252""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""2"","""",""Stg20-1/Stg20-2/Stg20-3_66"",""10"",""1,1""]}]},
        {""condition"":[""DRAG"",""GameObject2"",""Item252"",""0""],""actionList"":[{""action"":""start_animation"",""state"":"""",""parameters"":[""2"","""",""Shake"",""1""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}",
        // stage 22
        @"{""title"":[""ステージ22_タイトル１"",""ステージ22_タイトル２""],""hint"":[""ステージ22_ヒント１"",""ステージ22_ヒント２"",""ステージ22_ヒント３""],""report"":"""",""card"":""Card/Stage22"",""ui"":[
        {""id"":2201,""fileName"":""s22_vending"",""position"":{""x"":-3,""y"":0},""sortingOrder"":1,""text"":""Stg20-3_244"",""collider"":{""x"":2,""y"":2}},
        {""id"":2202,""fileName"":""s22_eye"",""position"":{""x"":2,""y"":5},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":2203,""fileName"":""s22_desk"",""position"":{""x"":2,""y"":-5},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""Stg20-3_68"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""get_item"",""state"":"""",""parameters"":[""0"","""",""241""]},{""action"":""activate_object"",""state"":"""",""parameters"":[""3"","""",""false""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""2"","""",""Stg20-1/Stg20-2/Stg20-3_66"",""10"",""1,1""]}]},
        {""condition"":[""DRAG"",""GameObject2"",""Item241"",""0""],""actionList"":[{""action"":""get_chara"",""state"":"""",""parameters"":[""0"","""",""10""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}",
        // stage 23
        @"{""title"":[""ステージ23_タイトル１"",""ステージ23_タイトル２""],""hint"":[""ステージ23_ヒント１"",""ステージ23_ヒント２""],""report"":""ステージ23_日報"",""card"":""Card/Stage23"",""ui"":[
        {""id"":2301,""fileName"":""s23_president"",""position"":{""x"":0,""y"":3},""sortingOrder"":1},
        {""id"":2302,""fileName"":""s23_hat"",""position"":{""x"":0,""y"":6.5},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":2303,""fileName"":""s23_yes"",""position"":{""x"":-2.5,""y"":-5},""sortingOrder"":1,""text"":""Stg20-4_187"",""collider"":{""x"":2,""y"":2}},
        {""id"":2304,""fileName"":""s23_no"",""position"":{""x"":2.5,""y"":-5},""sortingOrder"":1,""text"":""Stg20-4_188"",""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""INIT"","""","""",""0""],""actionList"":[{""action"":""settext_object"",""state"":"""",""parameters"":[""1"",""Stg20-4_74"",""0,0,0,1"",""0,0"",""0.1,30""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""settext_object"",""state"":"""",""parameters"":[""1"",""Stg20-4_76_1"",""0,0,0,1"",""0,0"",""0.1,30""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""false"",""voice_fault""]}]},
        {""condition"":[""TAP"",""GameObject4"","""",""0""],""actionList"":[{""action"":""settext_object"",""state"":"""",""parameters"":[""1"",""Stg20-4_77_1"",""0,0,0,1"",""0,0"",""0.1,30""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""play_sound"",""state"":"""",""parameters"":[""0"","""",""se012""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}",
        // opening (Title)
        @"{""title"":["""",""""],""hint"":[],""report"":"""",""card"":"""",""ui"":[
        {""id"":2401,""fileName"":""s24_hero"",""position"":{""x"":0,""y"":-3},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":2402,""fileName"":""s24_boss"",""position"":{""x"":0,""y"":4},""sortingOrder"":1},
        {""id"":2403,""fileName"":""s24_skip"",""position"":{""x"":4,""y"":8.5},""sortingOrder"":1,""text"":""オープニング_181"",""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""INIT"","""","""",""0""],""actionList"":[{""action"":""start_event_sp"",""state"":"""",""parameters"":[""3"","""",""14""]},{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""オープニング_146"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""2""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""オープニング_151"",""10"",""1,1""]},{""action"":""activate_touch"",""state"":"""",""parameters"":[""0"","""",""true""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""set_flag"",""state"":"""",""parameters"":[""0"","""",""1"",""true""]},{""action"":""comment"",""state"":"""",""parameters"":[""2"","""",""オープニング_147"",""20"",""1,-1""]}]},
        {""condition"":[""TAP"",""GameObject3"","""",""0""],""actionList"":[{""action"":""activate_touch"",""state"":"""",""parameters"":[""0"","""",""true""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]},
        {""condition"":[""TAP"",""GameObject33"","""",""0""],""actionList"":[{""action"":""move_scene"",""state"":"""",""parameters"":[""0"","""",""StageSelect""]}]}]}",
        // ending
        @"{""title"":["""",""""],""hint"":[],""report"":"""",""card"":"""",""ui"":[
        {""id"":2501,""fileName"":""s25_hero"",""position"":{""x"":0,""y"":-3},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}},
        {""id"":2502,""fileName"":""s25_pc"",""position"":{""x"":0,""y"":4},""sortingOrder"":1,""collider"":{""x"":2,""y"":2}}],
        ""conditionActionSet"":[
        {""condition"":[""INIT"","""","""",""0""],""actionList"":[{""action"":""start_animation_sp"",""state"":"""",""parameters"":[""1"","""",""StaffRollCanvas""]},{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""エンディング_135"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject2"","""",""0""],""actionList"":[{""action"":""comment"",""state"":"""",""parameters"":[""1"","""",""エンディング_138"",""10"",""1,1""]}]},
        {""condition"":[""TAP"",""GameObject1"","""",""0""],""actionList"":[{""action"":""stop_animation_sp"",""state"":"""",""parameters"":[""1"","""",""StaffRollCanvas""]},{""action"":""result"",""state"":"""",""parameters"":[""0"","""",""true"",""voice_clear""]}]}]}"
    };

    // items, then stage 17's digits 0..9 and stage 14's muffler image
    public static readonly string ITEMS_DATA_JSON =
        @"{""ui"":[
        {""id"":3,""fileName"":""item3"",""collider"":{""x"":1,""y"":1}},
        {""id"":36,""fileName"":""item36"",""collider"":{""x"":1,""y"":1}},
        {""id"":37,""fileName"":""item37"",""collider"":{""x"":1,""y"":1}},
        {""id"":41,""fileName"":""item41"",""collider"":{""x"":1,""y"":1}},
        {""id"":42,""fileName"":""item42"",""collider"":{""x"":1,""y"":1}},
        {""id"":241,""fileName"":""item241"",""collider"":{""x"":1,""y"":1}},
        {""id"":250,""fileName"":""item250"",""collider"":{""x"":1,""y"":1}},
        {""id"":251,""fileName"":""item251"",""collider"":{""x"":1,""y"":1}},
        {""id"":252,""fileName"":""item252"",""collider"":{""x"":1,""y"":1}},
        {""id"":355,""fileName"":""s17_num0""},
        {""id"":356,""fileName"":""s17_num1""},
        {""id"":357,""fileName"":""s17_num2""},
        {""id"":358,""fileName"":""s17_num3""},
        {""id"":359,""fileName"":""s17_num4""},
        {""id"":360,""fileName"":""s17_num5""},
        {""id"":361,""fileName"":""s17_num6""},
        {""id"":362,""fileName"":""s17_num7""},
        {""id"":363,""fileName"":""s17_num8""},
        {""id"":364,""fileName"":""s17_num9""},
        {""id"":1405,""fileName"":""s14_muffler_dots""}]}";

    /// <summary>
    /// Sixteen entries, with workerID 1 to 16 in order. The get_chara actions in STAGES_DATA_JSON
    /// hand out each of 1 to 15 exactly once. Entry 16 has an empty name, description, hint and
    /// silhouette and three images, comic_page1 to comic_page3. Its ID is the ButtonValue that
    /// SceneBuilder gives StageSelect's comic button.
    /// </summary>
    public static readonly string[] CHARACTERS_DATA_JSON =
    {
        @"{""workerID"":1,""name"":""キャラ1_名前"",""description"":""キャラ1_説明"",""hint"":""キャラ1_ヒント"",""silhouette"":""worker01_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker01"",""animation"":""Idle""}]}",
        @"{""workerID"":2,""name"":""キャラ2_名前"",""description"":""キャラ2_説明"",""hint"":""キャラ2_ヒント"",""silhouette"":""worker02_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker02"",""animation"":""Idle""}]}",
        @"{""workerID"":3,""name"":""キャラ3_名前"",""description"":""キャラ3_説明"",""hint"":""キャラ3_ヒント"",""silhouette"":""worker03_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker03"",""animation"":""Idle""}]}",
        @"{""workerID"":4,""name"":""キャラ4_名前"",""description"":""キャラ4_説明"",""hint"":""キャラ4_ヒント"",""silhouette"":""worker04_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker04"",""animation"":""Idle""}]}",
        @"{""workerID"":5,""name"":""キャラ5_名前"",""description"":""キャラ5_説明"",""hint"":""キャラ5_ヒント"",""silhouette"":""worker05_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker05"",""animation"":""Idle""}]}",
        @"{""workerID"":6,""name"":""キャラ6_名前"",""description"":""キャラ6_説明"",""hint"":""キャラ6_ヒント"",""silhouette"":""worker06_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker06"",""animation"":""Idle""}]}",
        @"{""workerID"":7,""name"":""キャラ7_名前"",""description"":""キャラ7_説明"",""hint"":""キャラ7_ヒント"",""silhouette"":""worker07_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker07"",""animation"":""Idle""}]}",
        @"{""workerID"":8,""name"":""キャラ8_名前"",""description"":""キャラ8_説明"",""hint"":""キャラ8_ヒント"",""silhouette"":""worker08_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker08"",""animation"":""Idle""}]}",
        @"{""workerID"":9,""name"":""キャラ9_名前"",""description"":""キャラ9_説明"",""hint"":""キャラ9_ヒント"",""silhouette"":""worker09_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker09"",""animation"":""Idle""}]}",
        @"{""workerID"":10,""name"":""キャラ10_名前"",""description"":""キャラ10_説明"",""hint"":""キャラ10_ヒント"",""silhouette"":""worker10_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker10"",""animation"":""Idle""}]}",
        @"{""workerID"":11,""name"":""キャラ11_名前"",""description"":""キャラ11_説明"",""hint"":""キャラ11_ヒント"",""silhouette"":""worker11_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker11"",""animation"":""Idle""}]}",
        @"{""workerID"":12,""name"":""キャラ12_名前"",""description"":""キャラ12_説明"",""hint"":""キャラ12_ヒント"",""silhouette"":""worker12_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker12"",""animation"":""Idle""}]}",
        @"{""workerID"":13,""name"":""キャラ13_名前"",""description"":""キャラ13_説明"",""hint"":""キャラ13_ヒント"",""silhouette"":""worker13_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker13"",""animation"":""Idle""}]}",
        @"{""workerID"":14,""name"":""キャラ14_名前"",""description"":""キャラ14_説明"",""hint"":""キャラ14_ヒント"",""silhouette"":""worker14_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker14"",""animation"":""Idle""}]}",
        @"{""workerID"":15,""name"":""キャラ15_名前"",""description"":""キャラ15_説明"",""hint"":""キャラ15_ヒント"",""silhouette"":""worker15_silhouette"",""imageData"":[{""no"":1,""fileName"":""worker15"",""animation"":""Idle""}]}",
        @"{""workerID"":16,""name"":"""",""description"":"""",""hint"":"""",""silhouette"":"""",""imageData"":[{""no"":1,""fileName"":""comic_page1"",""animation"":""Idle""},{""no"":2,""fileName"":""comic_page2"",""animation"":""Idle""},{""no"":3,""fileName"":""comic_page3"",""animation"":""Idle""}]}"
    };
}
