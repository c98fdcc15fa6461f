/*
 * Holds the data of one sale as it is passed through SaleController, together with its inquiry
 * data and enums for platform and status.
 */
using ModularSystem.Core;

namespace App.Model
{
    public class Sale
    {

        /// <summary>
        /// Sale identifier.
        /// </summary>
        public string Id{get;set;}="";

        public string UserId{get;set;}="";

        public string MarketplaceId{get;set;}="";

        /// <summary>
        /// An unset value is NotProvided, the first member, and an unset Status is PendingPayment.
        /// </summary>
        public SalePlataform Plataform{get;set;}

        public string ProductId{get;set;}="";

        public string AdId{get;set;}="";

        public InqueryData Inquery{get;set;}=new InqueryData();

        public CurrencyValue UnitaryPrice{get;set;}=CurrencyValue.Default(decimal.Zero);

        public int QuantitySold{get;set;}

        /// <summary>
        /// Nothing in this class derives TotalPrice from UnitaryPrice and QuantitySold; each of the
        /// three is set on its own.
        /// </summary>
        public CurrencyValue TotalPrice{get;set;}=CurrencyValue.Default(decimal.Zero);

        public SaleStatus Status{get;set;}

        public Citizen BuyerData{get;set;}=new Citizen();


    }


    public class InqueryData
    {

        public bool IsOpen{get;set;}

        public string Id{get;set;}="";

    }

    /// <summary>
    /// Members are numbered from zero in the order given, so inserting or reordering members
    /// changes their underlying numbers.
    /// </summary>
    public enum SalePlataform
    {
        NotProvided,
        B2W,
        Americanas,
        MercadoLivre,
        LeroyMerlin,
        Shopee
    }
    public enum SaleStatus
    {
        PendingPayment,
        Processing,
        Shipped,
        Completed,
        Canceled
    }    
}
