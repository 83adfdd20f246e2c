// Stand-in for the phone's touch screen: reads one command a line and prints the screen after each.
using System;
using System.IO;

namespace PhoneStandIn
{
    public static class Commands
    {
        const string Help = "commands: tap NAME [N], type NAME TEXT, pick NAME INDEX, toggle NAME, refresh NAME, choose PATH, go ROUTE, link URL, back, answer yes|no, screen, quit (NAME#N: the Nth NAME, e.g. the one in list row N)";

        public static void Run(Phone phone, TextReader input, TextWriter output)
        {
            output.WriteLine(phone.Screen());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "quit")
                    return;
                try
                {
                    var (name, nth) = words.Length > 1 ? Target(words[1]) : ("", 1);
                    switch (words[0])
                    {
                        case "tap": Tap(phone, line.Trim().Substring(4)); break;
                        case "type": phone.Type(name, words.Length > 2 ? words[2] : "", nth); break;
                        case "pick": phone.Pick(name, int.Parse(words[2]), nth); break;
                        case "toggle": phone.Toggle(name, nth); break;
                        case "refresh": phone.Refresh(name); break;
                        case "choose": phone.Choose(line.Trim().Substring(7)); break;
                        case "go": phone.Go(name); break;
                        case "link": phone.Link(line.Trim().Substring(5)); break;
                        case "back": phone.Back(); break;
                        case "answer": phone.NextAnswer = name == "yes"; break;
                        case "screen": break;
                        default: output.WriteLine(Help); continue;
                    }
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    output.WriteLine("error: " + e.Message);
                }
                output.WriteLine(phone.Screen());
            }
        }

        /// <summary>
        /// tap NAME [N]: a name may hold spaces, as a button's text does.
        /// </summary>
        static void Tap(Phone phone, string rest)
        {
            int space = rest.LastIndexOf(' ');
            if (space > 0 && int.TryParse(rest.Substring(space + 1), out int nth))
                phone.Tap(rest.Substring(0, space), nth);
            else
            {
                var (name, n) = Target(rest);
                phone.Tap(name, n);
            }
        }

        static (string Name, int Nth) Target(string word)
        {
            int mark = word.LastIndexOf('#');
            return mark > 0 && int.TryParse(word.Substring(mark + 1), out int nth) ? (word.Substring(0, mark), nth) : (word, 1);
        }
    }
}
