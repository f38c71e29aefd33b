/*
 * Request with no payload asking to start or continue a game; only its code is sent.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace ObdaRio
{
    //게임 시작 요청.
    [Serializable]
    public class Proto_Game_Start_req : ProtoBase
    {
        public Proto_Game_Start_req()
            : base(ProtoType.Game_Start_req)
        {
        }
    }
}
