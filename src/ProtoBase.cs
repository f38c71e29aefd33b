/*
 * Defines the numeric code for every message kind and the base class that carries it, so a
 * receiver can branch on CmdType after deserialization. Codes ending in _req are each followed by
 * a _cmd code one higher, while _notice codes stand alone. The values travel inside each
 * serialized message, so both ends must share the same numbering.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace ObdaRio
{
    // 명령 종류
    public enum ProtoType
    {
        //	==============================
        //	서버 정보 프로토콜.
        //	접속, 이동, 등등...
        //	==============================
        Server_Login_req = 101,                 // 서버로그인
        Server_Login_cmd = 102,
        Game_Match_req = 103,                   // 게임의 매칭을 요청한다.
        Game_Match_cmd = 104,
        Game_Match_Start_notice = 105,          // 게임의 매칭이 되었음을 통보
        Game_Start_req = 106,                   // 게임 계속하기요청.
        Game_Start_cmd = 107,
        Game_Start_turn_notice = 108,           // 게임이 시작됨을 통보한다.( 기본 카드셋을 알려준다.)
        Game_Cmd_Unit_req = 109,
        Game_Cmd_Unit_cmd = 110,
        Game_Cmd_Unit_notice = 111,
        Game_End_turn_req = 112,                // 유닛 명령을 마치고, 턴넘김 요청.
        Game_End_turn_cmd = 113,
        Game_End_turn_notice = 114,             // 턴넘김 알람이다.
        Game_Match_end_notice = 115,            // 게임매칭이 중단됨.
        Game_End_req = 116,                     // 게임이 종료됨을 요청
        Game_End_cmd = 117,                     // 게임이 종료되었음을 답변한다.
        Game_End_notice = 118,                  // 누군가가 게임이 종료됨을 알림...

        /// <summary>
        /// 동접 255의 벽
        /// </summary>
        Server_Target_Server_req = 119,
        Server_Target_Server_cmd = 120,



        /// <summary>
        /// Standalone notice with no request or reply code of its own.
        /// </summary>
        Server_Admin_level_notice = 121,        // 관리자 래벨 게이트 체크...

        /// <summary>
        /// From here on, the codes are request and reply pairs for account, character, item and log
        /// queries.
        /// </summary>
        Account_Info_req = 122,
        Account_Info_cmd = 123,

        Char_Info_req = 124,
        Char_Info_cmd = 125,

        Char_Log_req = 126,
        Char_Log_cmd = 127,

        char_info_commit_req = 128,
        char_info_commit_cmd = 129,

        char_option_info_req = 130,
        char_option_info_cmd = 131,

        char_item_remove_req = 132,
        char_item_remove_cmd = 133,

        char_send_post_req = 134,
        char_send_post_cmd = 135,

        item_info_req = 136,
        item_info_cmd = 137,

        item_info_change_req = 138,
        item_info_change_cmd = 139,

        item_log_req = 140,
        item_log_cmd = 141,

        listlog_search_Account_req = 142,
        listlog_search_Account_cmd = 143,

        listlog_search_char_req = 144,
        listlog_search_char_cmd = 145,

        listlog_search_item_req = 146,
        listlog_search_item_cmd = 147,

        listlog_search_user_count_req = 148,
        listlog_search_user_count_cmd = 149,

        listlog_search_post_req = 150,
        listlog_search_post_cmd = 151,

        listlog_search_guild_req = 152,
        listlog_search_guild_cmd = 153,

        listlog_search_stats_req = 154,
        listlog_search_stats_cmd = 155,

        listlog_search_optool_req = 156,
        listlog_search_optool_cmd = 157,
    }


    // 프로토콜
    [Serializable]
    public class ProtoBase
    {
        /// <summary>
        /// Set only by the constructor and exposed read-only through CmdType, so a message's kind
        /// never changes after creation. Subclasses fix it by passing their code to base.
        /// </summary>
        private ProtoType m_cmdType;

        public ProtoBase(ProtoType type_)
        {
            m_cmdType = type_;
        }

        public ProtoType CmdType
        {
            get { return m_cmdType; }
        }
    }
}
