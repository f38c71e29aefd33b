/*
 * Request with no payload asking for a game match; only its Game_Match_req code is sent.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

using Common.Models;

namespace ObdaRio
{
    //게임의 매칭을 요청한다.
    [Serializable]
    public class Proto_Game_Match_req : ProtoBase
    {
        public Proto_Game_Match_req()
            : base(ProtoType.Game_Match_req)
        {
        }
    }
}
