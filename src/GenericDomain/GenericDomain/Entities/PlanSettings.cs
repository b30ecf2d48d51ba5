/*
 * Two settings entities: SiteSettings is a key/value entry with an optional value and index, and
 * DomainSettings points at the PaymentConfig chosen through SetDefaultPayment.
 */
using LANBERO.Domain.Common;


namespace LANBERO.GenericDomain.Entities
{
    public class SiteSettings : DomainEntity
    {
        public required string SettingId { get; set; }
        public required string Key { get; set; }
        public string? Value { get; set; }
        public int? Index { get; set; }
    }

    public class DomainSettings : DomainEntity
    {
        public DomainSettings()
        {
        }

        public PaymentConfig PaymentConfig { get; private set; }

        public void SetDefaultPayment(PaymentConfig paymentConfig)
        {
            PaymentConfig = paymentConfig;
        }
    }

}
