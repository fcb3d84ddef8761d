// 测试公用：每个测试类启动一个新的替身（stubs/），载入 sample.json，客户端指向它。
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using LinkArtifact.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit starts this once per test class through IClassFixture and disposes it after the class. The
/// assembly attribute turns off parallel runs, because AppConfig, DefaultWebProxy, the environment
/// variables and the socket config file are all shared by the whole process.
/// </summary>
public class StubFixture : IDisposable
{
    public readonly string Host;
    private readonly Process Stub;
    // 子进程 LinkArtifactSocket.exe 从自己的 .config 读 Host，回环地址又不走 http_proxy：测试期间指向本替身
    private readonly string SocketConfig = Path.Combine(Application.StartupPath, "LinkArtifactSocket.exe.config");
    /// <summary>
    /// Holds the config text as it was read at start, so Dispose can write it back.
    /// </summary>
    private readonly string SavedConfig;

    public StubFixture() : this("sample.json")
    {
    }

    /// <summary>以 bin/ 下的数据文件 Data 启动替身</summary>
    internal StubFixture(string Data)
    {
        int port = FreePort();
        Host = "http://127.0.0.1:" + port;
        Stub = Process.Start(new ProcessStartInfo("mono", string.Format("LinkArtifact.Stub.exe {0} {1}", Data, port)) { WorkingDirectory = Application.StartupPath, UseShellExecute = false, RedirectStandardOutput = true });
        // Blocks until the stub writes its first line of output, before any setting points the
        // client at it.
        Stub.StandardOutput.ReadLine();
        AppConfig.Host = Host;
        AppConfig.Token = "TOKEN";
        // 外部网站经替身代理；子进程（LinkArtifactSocket.exe）同样
        WebRequest.DefaultWebProxy = new WebProxy(Host);
        Environment.SetEnvironmentVariable("http_proxy", Host);
        // Record.Go 以 "启动目录\LinkArtifactSocket.exe" 启动助手；Mono 由这个路径算不出程序目录，依赖须经 MONO_PATH 找到
        Environment.SetEnvironmentVariable("MONO_PATH", Application.StartupPath);
        SavedConfig = File.ReadAllText(SocketConfig);
        // Only the default loopback host text is replaced. If that text is absent, the file is
        // rewritten unchanged.
        File.WriteAllText(SocketConfig, SavedConfig.Replace("http://127.0.0.1:18080", Host));
    }

    public static int FreePort()
    {
        // Port 0 lets the system choose a free port. The listener is stopped at once, so the port
        // is released for the caller to use.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        return port;
    }

    public void Dispose()
    {
        // The config is restored before the stub is killed. Any error from Kill, such as the
        // process having already exited, is ignored.
        File.WriteAllText(SocketConfig, SavedConfig);
        try { Stub.Kill(); } catch { }
    }
}
