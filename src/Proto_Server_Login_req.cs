/*
 * Login request message carrying a player name and password as string fields.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace ObdaRio
{
	[Serializable]
	public class Proto_Server_Login_req : ProtoBase {
		public String PlayerName;
		public string PlayerPass;
		public Proto_Server_Login_req() : base(ProtoType.Server_Login_req) {
		}
	}
}
