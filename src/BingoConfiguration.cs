/*
 * Keeps settings as attributes of one XML root loaded by Configure; calling Get before Configure
 * throws, since root is null.
 */
namespace Bingo.Infrastructure.Configurations
{
	using System.Xml.Linq;

	public static class BingoConfiguration
	{
		private static XElement root;

		public static bool Initialized
		{
			get
			{
				return root != null;
			}
		}

		public static void Configure(string configFile)
		{
			root = XElement.Load(configFile);
		}

		public static string Get(string name)
		{
			return (string)root.Attribute(name);
		}
	}
}
