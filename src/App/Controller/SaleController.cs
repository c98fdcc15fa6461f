/*
 * Exposes the shared CRUD and query endpoints of AppController under /api/sale and forwards each
 * call to a remote sale service through SaleClient.
 */
using App.Model;
using Microsoft.AspNetCore.Mvc;
using ModularSystem.Core.Web;
using ModularSystem.Core.Web.Client;

namespace App.Controller;

[Route("/api/sale")]
[ApiController]
public class SaleController:AppController<Sale>
{

    public SaleController()
    {

        // ASP.NET Core creates a controller for each request by default, so this config and its
        // client are rebuilt every time.
        EntityWebClientConfig config=new EntityWebClientConfig()
        {
            BaseUrl="http://localhost:2501",
            ControllerName="sale"
        };

        client=new SaleClient(config);

    }

    SaleClient client{get;}

    protected override EntityWebClient<Sale> GetClient()=>client;

}

class SaleClient:EntityWebClient<Sale>
{

    public SaleClient(EntityWebClientConfig config) : base(config)
    {
    }
}
