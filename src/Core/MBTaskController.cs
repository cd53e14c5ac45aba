namespace MightyBox.Core
{
	public class MBTaskController
	{
	}
}
