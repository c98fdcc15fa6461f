using System.Diagnostics;

// The stand-in entity service is started and stopped around the tests that need it, and others need it not running.
[assembly: CollectionBehavior(DisableTestParallelization=true)]

namespace BackEnd.Tests;

/// <summary>
/// Runs a built program of this repository from the test output folder until its ready line is printed.
/// </summary>
public class ProgramProcess:IDisposable
{

    readonly Process process;

    public ProgramProcess(string program,string arguments,string readyText)
    {
        process=Process.Start(new ProcessStartInfo("dotnet",$"\"{Path.Combine(AppContext.BaseDirectory,program)}\" {arguments}")
        {
            RedirectStandardOutput=true,
            RedirectStandardError=true
        })!;
        TaskCompletionSource<string> ready=new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        process.OutputDataReceived+=(_,e)=>
        {
            if(e.Data==null)
            {
                ready.TrySetException(new InvalidOperationException(program+" ended before printing "+readyText));
            }
            else if(e.Data.Contains(readyText))
            {
                ready.TrySetResult(e.Data);
            }
        };
        process.ErrorDataReceived+=(_,_)=>{};
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        try
        {
            if(!ready.Task.Wait(TimeSpan.FromSeconds(60)))
            {
                throw new TimeoutException(program+" did not print "+readyText);
            }
        }
        catch
        {
            Dispose();
            throw;
        }
        ReadyLine=ready.Task.Result;
    }

    public string ReadyLine{get;}

    public void Dispose()
    {
        process.Kill(true);
        process.WaitForExit();
        process.Dispose();
    }

}

public class EntityServiceProcess:ProgramProcess
{
    public EntityServiceProcess():base("EntityService.dll","","Application started"){}
}

public class WebServerProcess:ProgramProcess
{
    public WebServerProcess():base("WebServer.dll","127.0.0.1","Server Binding at "){}
}
