// The start (`dotnet run --project stubs/Device`): starts the server stand-in and the app on this
// host, then stands in for the touch screen with typed commands, one a line, printing the screen
// and what the app sent out after each.
using System;

namespace Device
{
    public static class Program
    {
        public const string Help =
@"Commands, one a line (the screen and what the app sent out are printed after each):
  screen               show the screen again
  tap <id>             tap the shown view with that id, dialogs first (a checkbox toggles;
                       a drawer menu item id selects that item, open drawer or not;
                       snackbar_action presses the shown snackbar's button)
  type <id> <text>     type the text into that field (what was there is cleared first)
  item <list-id> <n>   tap row n of that list, counting from 0 (as the screen numbers them)
  swipe <list-id> <n>  swipe row n of that list off to the left (as to delete it)
  pick <id> <value>    turn that picker to the value (the screen shows = value): a number
                       picker's wheel to n, a date picker to yyyy-MM-dd (e.g. 2026-12-15),
                       a time picker to H:mm (e.g. 21:30); a rating bar gets n stars
  drag <lat>,<lng>     drag the map until its centre is over that position (e.g. 39.9656,-75.1810)
  back                 press Back (closes the top dialog when it can be cancelled)
  open <link>          open a link from a message with the app closed (e.g. a split-fare invitation)
  wait <seconds>       let that much time pass for the app and the server (the server's
                       pushes to this phone reach the app as they fall due)
  help                 show this text
  quit                 stop (also at the end of the input)
<id> is a name in Resource.Id, as the screen shows it (home is the toolbar's menu/up button).
Settings (environment variables):
  DEVICE_DATA=<folder>                the app's data folder (HOME) and the server's state; reuse it
                                      to keep the sign-in and the bookings (default: a fresh temporary
                                      folder, and the server starts empty)
  DEVICE_LOCATION=<lat>,<lng>         the phone's position, e.g. 39.9526,-75.1652 (none when unset)
  FACEBOOK_PROFILE=<id>;<first>;<last>;<email>   the Facebook account to sign in with (cancel when unset)
  DEVICE_CONTACTS=<name>:<number>;...  the phone's contacts (none when unset)
  HOME_PAYMENT_GATEWAY=LORRIRIA|REALEX the card gateway of the server's home service (default LORRIRIA;
                                      roaming cards go through BPoint)";

        public static int Main(string[] args)
        {
            Host host;
            try
            {
                host = Host.Start(Environment.GetEnvironmentVariable("DEVICE_DATA"), e => Console.WriteLine("! the app threw: " + e));
            }
            catch (Exception e)
            {
                Console.WriteLine("! the app could not start: " + e);
                return 1;
            }
            using (host)
            {
                Console.WriteLine(Help);
                Console.WriteLine("server " + host.Server.BaseUrl + "   data folder " + host.DataFolder);
                Show(host);
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 0 || words[0].StartsWith("#")) continue;
                    Console.WriteLine("> " + line.Trim());
                    try
                    {
                        switch (words[0])
                        {
                            case "quit":
                            case "exit":
                                return 0;
                            case "help":
                                Console.WriteLine(Help);
                                continue;
                            case "screen":
                                host.PumpUntilIdle();
                                break;
                            case "tap":
                                host.Tap(Arg(words, 1));
                                break;
                            case "type":
                                host.Type(Arg(words, 1), words.Length > 2 ? words[2] : "");
                                break;
                            case "item":
                                host.Item(Arg(words, 1), int.Parse(Arg(words, 2)));
                                break;
                            case "swipe":
                                host.Swipe(Arg(words, 1), int.Parse(Arg(words, 2)));
                                break;
                            case "pick":
                                host.Pick(Arg(words, 1), Arg(words, 2));
                                break;
                            case "drag":
                                host.Drag(Arg(words, 1));
                                break;
                            case "back":
                                host.Back();
                                break;
                            case "open":
                                host.Open(Arg(words, 1));
                                break;
                            case "wait":
                                host.Wait(TimeSpan.FromSeconds(double.Parse(Arg(words, 1), System.Globalization.CultureInfo.InvariantCulture)));
                                break;
                            default:
                                Console.WriteLine("! unknown command " + words[0] + " (help lists them)");
                                continue;
                        }
                    }
                    catch (Exception e) when (e is CommandException || e is FormatException)
                    {
                        Console.WriteLine("! " + e.Message);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("! the app threw: " + e);
                    }
                    Show(host);
                }
            }
            return 0;
        }

        static string Arg(string[] words, int index) => words.Length > index ? words[index] : throw new CommandException("The command needs more words (help lists them).");

        static void Show(Host host)
        {
            Console.Write(host.Screen());
            Console.Write(host.SentOut());
            Console.WriteLine();
        }
    }
}
