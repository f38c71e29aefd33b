/*
 * Message with no payload that requests the end of a game; only its type code is sent.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace ObdaRio
{
    //게임 종료를 요청한다.
    [Serializable]
    public class Proto_Game_End_req : ProtoBase
    {
        public Proto_Game_End_req()
            : base(ProtoType.Game_End_req)
        {
        }
    }
}
