/*
 * Notice that a game match was made, carrying an int MyTeam and both players' T_Player records
 * inside the serialized message.
 */
using System;
using Common.Models;
using System.Runtime.Serialization.Formatters.Binary;

namespace ObdaRio
{
    //게임이 매칭됨.
    [Serializable]
    public class Proto_Game_Match_Start_notice : ProtoBase
    {
        public int MyTeam;
        public T_Player Player1;
        public T_Player Player2;

        public Proto_Game_Match_Start_notice()
            : base(ProtoType.Game_Match_Start_notice)
        {
        }
    }
}
