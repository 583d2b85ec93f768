// Part of the game server stand-in: marks a State method that answers the command at Path.
using System;

namespace GameServer
{
	[AttributeUsage(AttributeTargets.Method)]
	public class HandlerAttribute : Attribute
	{
		public string Path { get; private set; }

		public HandlerAttribute(string path)
		{
			Path = path;
		}
	}
}
