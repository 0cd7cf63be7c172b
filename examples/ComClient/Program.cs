using System;
using System.Linq;

namespace ComClient
{
    /// <summary>
    /// Plays the program that uses the COM servers: "ComClient PART JOB values...", where PART names
    /// one of the files beside this one (Lpd, SageHR, EdiHelper, EdiPostFront).
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            var part = typeof(Program).Assembly.GetTypes().FirstOrDefault(t => args.Length > 1 && t.Name.Equals(args[0] + "Client", StringComparison.OrdinalIgnoreCase));
            if (part == null)
            {
                Console.WriteLine("usage: ComClient PART JOB [values...] (see README)");
                return 1;
            }
            return (int)part.GetMethod("Run").Invoke(null, new object[] { args[1], args.Skip(2).ToArray() });
        }
    }
}
