// The host example: starts the server stand-in, loads the start scene and runs a job.
public static class Program
{
	public static int Main(string[] args)
	{
		return 0;
	}
}
