// Stand-in for ModularSystem.Core: an exception that carries the HTTP status to answer with.
namespace ModularSystem.Core.Exceptions;

public class AppException:Exception
{

    public AppException(string message,int statusCode=500,Exception inner=null):base(message,inner)
    {
        StatusCode=statusCode;
    }

    public int StatusCode{get;}

}

public static class ExceptionExtensions
{
    public static AppException ToAppException(this Exception e)=>new AppException(e.Message,500,e);
}
