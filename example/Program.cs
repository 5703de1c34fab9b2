// Runs one level with the commands read from standard input, one a line.
var level = new Level(args.Length > 0 ? args[0] : "Level 1");
string line;
while (!level.Ended && (line = Console.ReadLine()) != null)
{
    if (line.Trim().Length > 0) Console.WriteLine(level.Run(line));
}
