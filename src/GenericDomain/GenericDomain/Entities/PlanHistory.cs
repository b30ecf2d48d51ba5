/*
 * Records one period in which a subscription ran on a plan, with its billing cycle and price. The
 * constructor fixes the start date, subscription, plan, cycle and price. EndPlan closes the period
 * at the current UTC time, and the setters adjust cycle, price and renewal day.
 */
using LANBERO.Domain.Common;
using LANBERO.Domain.ValueObjects;
using LANBERO.Shared.Enums;


namespace LANBERO.GenericDomain.Entities
{
    public class PlanHistory : DomainEntity
    {
        public DateTimeOffset StartDate { get; private set; }
        public DateTimeOffset? EndDate { get; private set; }

        public Guid SubscriptionId { get; set; }
        public Subscription Subscription { get; set; }
        public Guid PlanId { get; private set; }
        public Plan Plan { get; set; }
        public int RenewalDay { get; private set; }
        public BillingCycle BillingCycle { get; private set; }
        public Money Money { get; set; }

        private PlanHistory() { }


        public PlanHistory(DateTimeOffset startDate, Subscription subscription, Plan plan, Money money, BillingCycle billingCycle)
        {
            StartDate = startDate;
            Subscription = subscription;
            Plan = plan;
            BillingCycle = billingCycle;
            Money = money;
        }


        public void EndPlan()
        {
            EndDate = DateTimeOffset.UtcNow;
        }
        public void SetBillingCycle(BillingCycle billingCycle)
        {
            BillingCycle = billingCycle;
        }
        public void SetMoney(Money money)
        {
            Money = money;
        }
        public void SetRenewalDay(int day)
        {
            // Clamps to 1–31: for example 0 or -5 becomes 1, 40 becomes 31 and 15 stays 15. A day
            // past a short month's end, such as 31 for April, is kept.
            RenewalDay = day < 1 ? 1 : day > 31 ? 31 : day;
        }
    }

}
