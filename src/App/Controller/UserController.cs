/*
 * Exposes the shared AppController endpoints under /api/user and forwards each call to a remote
 * user service through UserClient, which is built in the constructor.
 */
using App.Model;
using Microsoft.AspNetCore.Mvc;
using ModularSystem.Core.Web;
using ModularSystem.Core.Web.Client;

namespace App.Controller;

[Route("/api/user")]
[ApiController]
public class UserController:AppController<User>
{

    public UserController()
    {
        EntityWebClientConfig config=new EntityWebClientConfig()
        {
            BaseUrl="http://localhost:2500",
            ControllerName="user"
        };

        client=new UserClient(config);

    }

    UserClient client{get;set;}

    /// <summary>
    /// Each action asks for the client through this override, so the client must already be set
    /// when any request runs.
    /// </summary>
    protected override EntityWebClient<User> GetClient()=>client;

}

class UserClient:EntityWebClient<User>
{
    public UserClient(EntityWebClientConfig config) : base(config)
    {
    }
}
