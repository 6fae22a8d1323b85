// Stand-in for the FullSerializer JSON library: only the attribute the game's save classes carry.
using System;

namespace FullSerializer
{
	public class fsObjectAttribute : Attribute
	{
	}
}
