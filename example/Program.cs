using System;

// The example: dotnet run --project example -- <Level>, then commands one a line on standard input.
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1 || !Host.HasLevel(args[0]))
        {
            Console.WriteLine("usage: dotnet run --project example -- RoomClean|PartyDecoa|FacialCare|Makeup|Spa");
            return 1;
        }
        Host host = new Host(Console.Out);
        host.Start(args[0]);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            host.Run(line);
        }
        return 0;
    }
}
