/* Plays the phone: starts the app on the stand-in Android host, then runs the typed commands of the README
   from standard input (screen, click ID, item ID N, longitem ID N, type ID TEXT, draw ID X,Y ..., press TEXT,
   back, wait SECONDS, quit). */
using System;
using PhoneHost;

class Program
{
    static void Main()
    {
        Phone phone = Phone.Start(typeof(_288Download.SplashActivity).Assembly);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!phone.Command(line))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }
}
