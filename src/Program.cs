namespace Ixlelin.UserPanel
{
	using Ixlelin.Framework.UI;

	/// <summary>The start: serves UID02203B through the host, a new action for each request.</summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			WebHost.Run(args, () => new UID02203BUI());
		}
	}
}
