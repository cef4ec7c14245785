using System;

// The start: does Unity's part. NAME=VALUE arguments are saved preferences; standard input is the player's input.
public static class Program
{
	public static void Main(string[] args)
	{
		Scene.Load(args);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try
			{
				Player.Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + e.Message);
			}
		}
	}
}
