/*
 * Holds payment gateway settings in two forms. PaymentConfigBox is a flat name-and-data record
 * with a display flag and a payment type. PaymentConfig is an aggregate that names a gateway,
 * carries raw Data, owns a list of PaymentItem options and can mark one item as the default. Each
 * PaymentItem groups PaymentItemConfig key/value entries, each flagged for display or as
 * sensitive.
 */
using LANBERO.Domain.Common;
using LANBERO.Domain.Entities;
using LANBERO.Domain.Guards;
using LANBERO.Shared.Enums;

namespace LANBERO.GenericDomain.Entities
{
    public class PaymentConfigBox : IntegrationEntity
    {
        public PaymentConfigBox()
        {

        }
        /// <summary>
        /// SetsRequiredMembers lets new PaymentConfigBox(name, data) compile without an object
        /// initializer for the required PaymentName; the parameterless constructor still needs
        /// PaymentName in an initializer.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
        public PaymentConfigBox(string paymentName, string data)
        {
            PaymentName = paymentName;
            Data = data;
        }
        public required string PaymentName { get; set; }
        public string? Data { get; set; }
        public bool ShowAsOption { get; set; }
        public PaymentType PaymentType { get; set; }


    }
    public class PaymentConfig : AggregateRoot
    {

        private readonly List<PaymentItem> _paymentOptions = [];
        public PaymentConfig()
        {

        }
        public PaymentConfig(string paymentGatewayName, string data)
        {
            PaymentGateWayName = paymentGatewayName;
            Data = data;
        }
        public PaymentConfig(Guid id, string paymentGatewayName, string data) : base(id)
        {
            PaymentGateWayName = paymentGatewayName;
            Data = data;
        }
        public PaymentConfig(Guid id, string paymentGatewayName, string data,string name) : base(id)
        {
            PaymentGateWayName = paymentGatewayName;
            Data = data;
            Name = name;
        }
        public string Name { get; private set; }
        public string Description { get; set; }
        public string? Data { get; private set; }
        public string PaymentGateWayName { get; set; }
        public PaymentItem DefaultPaymentItem { get; private set; }
        /// <summary>
        /// AsReadOnly wraps the live list, so items added later also appear through a wrapper
        /// already handed out.
        /// </summary>
        public IReadOnlyCollection<PaymentItem> PaymentOptions => _paymentOptions.AsReadOnly();

        public void AddPaymentItem(PaymentItem paymentItem)
        {
            _paymentOptions.Add(paymentItem);
        }
        /// <summary>
        /// Sets the default without adding the item to PaymentOptions; a caller that wants it
        /// listed too calls AddPaymentItem separately.
        /// </summary>
        public void SetDefaultPayment(PaymentItem paymentItem)
        {
            DefaultPaymentItem = paymentItem;
        }
    }


    public class PaymentItem : DomainEntity
    {

        private readonly List<PaymentItemConfig> _config = [];


        private PaymentItem() { }

        /// <summary>
        /// IsActive and AllowSelection stay false because nothing here sets them. configValues goes
        /// to List.AddRange, so a null list throws ArgumentNullException.
        /// </summary>
        public static PaymentItem Create(string name, PaymentType paymentType, IList<PaymentItemConfig> configValues)
        {
            var item = new PaymentItem
            {
                Name = name,
                PaymentType = paymentType,
            };
            item.AddConfigItems(configValues);
            return item;
        }
        public bool IsActive { get; private set; }
        public string Name { get; private set; }
        public PaymentType PaymentType { get; private set; }
        public bool AllowSelection { get; private set; }
        public IReadOnlyCollection<PaymentItemConfig> Config => _config.AsReadOnly();
        public void AddConfigItems(IList<PaymentItemConfig> values) => _config.AddRange(values);


    }
    public class PaymentItemConfig : DomainEntity
    {
        public string Key { get; private set; }
        public string? Value { get; private set; }
        public bool Display { get; private set; }
        public bool IsSensitive { get; private set; } = false;

        public PaymentItem PaymentItem { get; private set; }
        public PaymentItemConfig() { }
    }
}
