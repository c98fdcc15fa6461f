using ModularSystem.Core;

namespace App.Model;

/// <summary>
/// Strings default to empty and nested objects to new instances, so no member is null after
/// construction.
/// </summary>
public class ShippingTag
{

    /// <summary>
    /// Shipping Tag (or Label) identifier
    /// </summary>
    public string Id{get;set;}="";

    /// <summary>
    /// Related user identifier. 
    /// </summary>
    public string UserId{get;set;}="";

    /// <summary>
    /// Ship identifier provided by the carrier. 
    /// </summary>
    public string ShippingId{get;set;}="";

    /// <summary>
    /// Tag/Label code provided by the carrier.
    /// It's usually printed on the package.
    /// </summary>
    public string Code{get;set;}="";

    /// <summary>
    /// Receiver of the package.
    /// </summary>
    public Person Receiver{get;set;}=new Person();

    /// <summary>
    /// The package's starting point. 
    /// </summary>
    public Location Origin{get;set;}=new Location();

    /// <summary>
    /// The package's destination. 
    /// </summary>
    public Location Destination{get;set;}=new Location();

    /// <summary>
    /// Shipping Tag (or Shipping Label) Service Implementation. 
    /// </summary>
    public ShippingImplementation Implementation{get;set;}


}

/// <summary>
/// Correios is the only member and value 0, so every tag's Implementation defaults to it.
/// </summary>
public enum ShippingImplementation
{

    Correios

} 
