/*
 * Runs the built cping.dll through the dotnet host with each test's arguments and checks its
 * captured standard output. Every test goes through Run, whose time cap is what stops the endless
 * and graph modes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace cping.Tests
{
	public class ProgramTests
	{
		/// <summary>
		/// Dots are escaped so the address matches literally, while time and TTL accept any digits.
		/// </summary>
		const String Reply = @"Reply from 127\.0\.0\.1: Bytes=32 Time=\d+ms TTL=\d+";
		
		// Runs the built cping.dll and returns what it printed; a run still going after the given seconds is stopped.
		static String Run(int seconds, params String[] args)
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
			start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "cping.dll"));
			foreach(String arg in args) { start.ArgumentList.Add(arg); }
			
			using Process cping = Process.Start(start)!;
			// Reading starts before the wait so a full output pipe cannot stall the child before
			// it exits.
			var output = cping.StandardOutput.ReadToEndAsync();
			if(!cping.WaitForExit(seconds * 1000)) {
				// Killing the whole tree closes the pipe, which lets the pending read finish with
				// whatever was printed.
				cping.Kill(true);
			}
			return output.Result;
		}
		
		[Fact]
		public void NoArgumentsPrintsUsage()
		{
			String output = Run(30);
			Assert.Contains("cping <option> <host>", output);
			Assert.Contains("-t for endless Ping", output);
			Assert.Contains("-x for Symbolic graph", output);
		}
		
		[Fact]
		public void HostGetsFiveRepliesThenSummary()
		{
			String output = Run(30, "127.0.0.1");
			Assert.Equal(5, Regex.Matches(output, Reply).Count);
			Assert.Contains("===== SUMMARY =====\n Pings: 5\n Average: ", output);
		}
		
		[Fact]
		public void EndlessKeepsReplying()
		{
			String output = Run(8, "-t", "127.0.0.1");
			// More than five replies within eight seconds shows the run went past the default
			// count of five.
			Assert.True(Regex.Matches(output, Reply).Count > 5, output);
			Assert.DoesNotContain("SUMMARY", output);
		}
		
		[Fact]
		public void SymbolicGraphPrintsMarks()
		{
			String output = Run(4, "-x", "127.0.0.1");
			Assert.Contains("##", output);
			Assert.DoesNotContain("Reply from", output);
		}
		
		[Fact]
		public void UnresolvableHostIsAnError()
		{
			Assert.Contains("Error, can't ping: nosuch.invalid", Run(30, "nosuch.invalid"));
		}
	}
}
