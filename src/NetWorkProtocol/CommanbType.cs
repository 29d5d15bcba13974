/*
 * Command category codes written in hex. The enum has no access modifier, so it is internal. 0x02
 * to 0x04 are skipped, and CHAMPIONSHIP is 0x12, or 18.
 */
using UnityEngine;
using System.Net.Sockets;

namespace NetWorkProtocol
{
	enum CommanbType{
		ACCOUNT = 0x01 ,
		USER    = 0x05 ,    
		ITEM    = 0x06 ,
		AQUARIUM= 0x07 ,
		FISHBOOK= 0x08 ,
		MISSION = 0x09 ,
		GUILD   = 0x0a,
		FRIEND  = 0x0b,
		VSMODE  = 0x0c,
		LOTTO   = 0x0d,
		MAIL    = 0x0e,
		RANK    = 0x0f,
		JACKPOT = 0x10,
		TODAYCHECK = 0x11,
		CHAMPIONSHIP = 0x12,
	}								
}
