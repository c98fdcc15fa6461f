/*
 * Exposes the shared AppController endpoints under /api/shipping-tag and forwards each call to a
 * remote service through ShippingTagClient, which is built in the constructor.
 */
using App.Model;
using Microsoft.AspNetCore.Mvc;
using ModularSystem.Core.Web;
using ModularSystem.Core.Web.Client;

namespace App.Controller;

[Route("/api/shipping-tag")]
[ApiController]
public class ShippingTagController:AppController<ShippingTag>
{
    public ShippingTagController()
    {
        EntityWebClientConfig config=new EntityWebClientConfig()
        {
            BaseUrl="http://localhost:2502",
            ControllerName="tag"
        };

        client=new ShippingTagClient(config);
    }

    ShippingTagClient client{get;}

    protected override EntityWebClient<ShippingTag> GetClient()=>client;

}

public class ShippingTagClient:EntityWebClient<ShippingTag>
{

    public ShippingTagClient(EntityWebClientConfig config) : base(config)
    {
    }

}
