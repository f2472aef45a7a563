/*
 * Pings the host named on the command line, five times or endlessly, and prints each reply
 * coloured by its round-trip time. A summary of count and average follows the loop. With -x, each
 * reply is drawn as a single symbol instead of a text line.
 */
using System;
using System.Text;
using System.Net.NetworkInformation;

namespace cping
{
	public class Program
	{
		public static void Main(String[] Args)
		{
			Ping pingSender = new Ping();
			
			// Create a buffer of 32 bytes of data to be transmitted. 
			PingOptions options = new PingOptions();
			options.DontFragment = true;
			
			String host = "";
			String data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
			byte[] buffer = Encoding.ASCII.GetBytes(data);
			int timeout = 600;
			
			long pingsum = 0;
			Int16 pings = 0;
			
			bool endless = false;
			String Symbol = "";
			
			Console.WriteLine("=== Cping v1.031 by Jane Doe - www.author.example ===");
			
			if(Args.Length > 0) {
				host = Args[0];
				// A leading -t or -x flag moves the host to the second argument.
				if(host == "-t") {
					host = Args[1];
					endless = true;
				}
				else if(host == "-x") {
					host = Args[1];
					endless = true;
					Symbol = "#";
				}
				
				pings = 1;
				
				// Starting at 1, the loop runs five times and leaves pings at 6, so the summary
				// reports 6-1 = 5.
				while(pings <= 5) {
					try {
						PingReply reply = pingSender.Send(host, timeout, buffer, options);
						
						if(reply.Status == IPStatus.Success) {
							// The bands are: over 300 red, 100–300 dark yellow, 51–99 yellow,
							// 21–50 dark green, and 20 or less green; for example, 100 ms is dark
							// yellow.
							if(reply.RoundtripTime > 300) {
								Console.ForegroundColor = ConsoleColor.Red;
							} else if(reply.RoundtripTime >= 100) {
								Console.ForegroundColor = ConsoleColor.DarkYellow;
							} else if(reply.RoundtripTime > 50) {
								Console.ForegroundColor = ConsoleColor.Yellow;
							} else if(reply.RoundtripTime > 20) {
								Console.ForegroundColor = ConsoleColor.DarkGreen;
							} else if(reply.RoundtripTime <= 20) {
								Console.ForegroundColor = ConsoleColor.Green;
							}
							
							long roundtrip = reply.RoundtripTime;
							// A 0 ms reply is shown and summed as 1 ms.
							if(roundtrip < 1) { roundtrip = 1; }
							
							// Symbol mode writes "#" per reply and "0" per failure without line
							// breaks, building a one-line graph.
							if(Symbol == "#") {
								Console.Write(Symbol);
							} else {
								Console.Write("Reply from " + reply.Address.ToString() +
								              ": Bytes=" + reply.Buffer.Length +
								              " Time=" + roundtrip + "ms" +
								              " TTL=" + reply.Options.Ttl + "\n");
							}
							
							Console.ForegroundColor = ConsoleColor.Gray;
							// Only successes add to the sum, but the average divides by every
							// iteration: two 40 ms replies out of five give 80/5 = 16 ms.
							pingsum += roundtrip;
							
							System.Threading.Thread.Sleep(1000);
						} else {
							Console.ForegroundColor = ConsoleColor.Red;
							if(Symbol != "#") {
								Console.WriteLine("Host '" + host + "' unreachable!");
							} else {
								Console.Write("0");
							}
							Console.ForegroundColor = ConsoleColor.Gray;
							
							System.Threading.Thread.Sleep(1000);
						}
					} catch {
						Console.ForegroundColor = ConsoleColor.Red;
						Console.WriteLine("Error, can't ping: " + host);
						Console.ForegroundColor = ConsoleColor.Gray;
					}
					
					// Resetting to 0 before the increment keeps pings at 1, so the loop never
					// exits.
					if(endless) {
						// Endless
						pings = 0;
					}
					
					pings++;
				}
				
				if(pings > 1) {
					// Ping summary
					Console.ForegroundColor = ConsoleColor.Gray;
					Console.WriteLine("===== SUMMARY =====");
					Console.WriteLine(" Pings: " + (pings-1));
					Console.WriteLine(" Average: " + (pingsum / (pings-1)) + "ms");
				}
			} else {
				Console.WriteLine("cping <option> <host>");
				Console.WriteLine("-t for endless Ping");
				Console.WriteLine("-x for Symbolic graph");
			}
		}
	}
}
