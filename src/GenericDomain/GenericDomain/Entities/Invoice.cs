/*
 * Models one billing-period charge for an organisation's subscription plan. Outside code builds it
 * through CreateInvoice, because the constructor is private. That factory fills the charge, the
 * invoice date and the billing-cycle bounds. The fluent SetDueDate and SetPaidOn then add dates
 * and return the same instance, so the calls can be chained.
 */
using LANBERO.Domain.Common;
using LANBERO.Domain.ValueObjects;
using LANBERO.Domain.Guards;
using Utilities;


namespace LANBERO.GenericDomain.Entities
{
    public class Invoice : DomainEntity
    {
        public string InvoiceDescription { get; private set; }
        public DateTimeOffset DueOn { get; private set; }
        public DateTimeOffset? PaidOn { get; private set; }
        public DateTimeOffset StartDate { get; private set; }
        public DateTimeOffset EndDate { get; private set; }

        public Guid OrganisationId { get; private set; }
        public UserOrganisation Organisation { get; private set; }
        public Guid SubscriptionId { get; private set; }
        public Subscription Subscription { get; private set; }
        public Guid PlanHistoryId { get; private set; }
        public PlanHistory PlanHistory { get; private set; }

        public Money Charge { get; private set; }
        public DateTimeOffset InvoiceDate { get; private set; }
        public DateTimeOffset BillingCycleStart { get; private set; }
        public DateTimeOffset BillingCycleEnd { get; private set; }

        private Invoice() { }

        /// <summary>
        /// The DateTime arguments convert implicitly to DateTimeOffset when assigned. A DateTime of
        /// Local or Unspecified kind takes the local offset in that conversion.
        /// </summary>
        public static Invoice CreateInvoice(UserOrganisation organisation,Subscription subscription, PlanHistory planHistory, DateTime invoiceDate, Money amount, DateTime billingCycleStart, DateTime billingCycleEnd)
        {
            // The description reads organisation.Name and subscription.Plan.Name, so a null
            // organisation, subscription or Plan throws NullReferenceException here.
            return new Invoice
            {
                PlanHistory = planHistory,
                Organisation = organisation,
                Subscription = subscription,
                InvoiceDate = invoiceDate,
                Charge = amount,
                BillingCycleStart = billingCycleStart,
                BillingCycleEnd = billingCycleEnd,
                InvoiceDescription = $"Invoice {CodeGeneratorUtility.GetTripCode("INV-", 12, true)} for {organisation.Name} : {subscription.Plan.Name}"
            };
        }


        public Invoice SetDueDate(DateTimeOffset dueDate)
        {
            // The predicate fails only for DateTimeOffset.MinValue, which is also
            // default(DateTimeOffset), so an unset value can't become a due date.
            Guard.Against.Must(dueDate, x => x > DateTimeOffset.MinValue);
            DueOn = dueDate;
            return this;
        }

        public Invoice SetPaidOn(DateTimeOffset paidOn)
        {
            // PaidOn stays null until this runs, so a null PaidOn is how an unpaid invoice reads.
            Guard.Against.Must(paidOn, x => x > DateTimeOffset.MinValue);
            PaidOn = paidOn;
            return this;
        }

    }
}
