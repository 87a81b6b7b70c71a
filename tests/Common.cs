// Shared by the tests: a fresh scene on a fresh copy of the local data, and the news stand-in.
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	public static readonly string RepoRoot = FindRepoRoot();

	// Resets the engine stand-in, points the platform stand-in at a temp copy of UserData/, builds
	// the scene and (unless told not to) runs GameState's start-up to the launch screen.
	public static Scene Start(bool runStartUp = true, Action<string> prepareData = null)
	{
		Host.Reset();
		string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		CopyDir(Path.Combine(AppContext.BaseDirectory, "UserData"), data);
		LocalPlatform.dataFolder = data;
		if (prepareData != null) prepareData(data);
		Scene scene = Scene.Build();
		if (runStartUp) Host.Run(2f);
		return scene;
	}

	static void CopyDir(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
		foreach (string dir in Directory.GetDirectories(from)) CopyDir(dir, Path.Combine(to, Path.GetFileName(dir)));
	}

	static string FindRepoRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Assembly-CSharp.csproj"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}
}

// The news and analytics stand-in (stubs/NewsServer) on a free port, with the setting pointing at it.
public sealed class NewsServer : IDisposable
{
	readonly Process process;
	public readonly string Url;

	public NewsServer(string dataFile = null)
	{
		ProcessStartInfo info = new ProcessStartInfo("python3") { RedirectStandardOutput = true, UseShellExecute = false };
		info.ArgumentList.Add(Path.Combine(TestGame.RepoRoot, "stubs", "NewsServer", "news_server.py"));
		info.ArgumentList.Add("0");
		if (dataFile != null) info.ArgumentList.Add(dataFile);
		process = Process.Start(info);
		string line = process.StandardOutput.ReadLine();
		Url = line.Substring(line.IndexOf("http://"));
		Environment.SetEnvironmentVariable(NewsFetcher.SERVER_URL_SETTING, Url);
	}

	public string Hits()
	{
		using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
			return client.GetStringAsync(Url + "/hits").Result;
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable(NewsFetcher.SERVER_URL_SETTING, null);
		process.Kill();
		process.Dispose();
	}
}
