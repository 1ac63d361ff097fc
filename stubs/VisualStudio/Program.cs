/*
 * Stand-in for Visual Studio's own program: starts the IDE for a version and language, loads the
 * installed add-ins, then takes commands typed on the console.
 */
using System;
using System.IO;
using Extensibility;

namespace VisualStudio
{
    static class Program
    {
        /// <summary>
        /// Unlike devenv.exe, the version to imitate and the UI language come from the arguments,
        /// and commands are typed on the console instead of chosen from menus.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: VisualStudio.exe 2005|2008|2010 [1033|2052]");
                return 1;
            }
            Host host = new Host(args[0], args.Length > 1 ? int.Parse(args[1]) : 1033);
            host.LoadAddIns();
            Console.WriteLine("Commands: menus | run <command> | open <file> [start length] | unload | quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] p = line.Trim().Split(new[] { ' ' }, 2);
                try
                {
                    switch (p[0])
                    {
                        case "menus": Console.Write(host.Menus()); break;
                        case "run": Console.WriteLine(host.Run(p[1]) ? "handled" : "not handled"); break;
                        case "open":
                            string[] o = p[1].Split(' ');
                            int start = o.Length > 2 ? int.Parse(o[o.Length - 2]) : 0;
                            string file = o.Length > 2 ? string.Join(" ", o, 0, o.Length - 2) : p[1];
                            host.Open(file, start, o.Length > 2 ? int.Parse(o[o.Length - 1]) : File.ReadAllText(file).Length);
                            break;
                        case "unload": host.Disconnect(ext_DisconnectMode.ext_dm_UserClosed); break;
                        case "quit": host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown); return 0;
                        case "": break;
                        default: Console.WriteLine("unknown command: " + p[0]); break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
            return 0;
        }
    }
}
