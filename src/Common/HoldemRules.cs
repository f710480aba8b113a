/*
 * Declares an empty rules class whose constructor does nothing.
 */
using MyServer;

namespace Common
{
	public class HoldemRules
	{

			public HoldemRules(){
			}

	}
}
