/*
 * Tracks an organisation's subscription to a plan: dates, trial window, status, billing cycle and
 * next billing date, plus read-only views of plan histories and invoices. Both the constructor and
 * CreateSubscription start in PendingPayment. SetCurrentPlan swaps the plan, then calls
 * GetCurrentPlan, which builds a new PlanHistory priced for the current cycle. That history isn't
 * stored here, so callers hand it to SetActivePlanHistory.
 */
using LANBERO.Domain.Common;
using LANBERO.Domain.Guards;
using LANBERO.Domain.ValueObjects;
using LANBERO.Shared.Enums;


namespace LANBERO.GenericDomain.Entities
{
    public class Subscription : DomainEntity
    {
        private readonly List<PlanHistory> _planHistories = [];
        private readonly List<Invoice> _invoices = [];

        public Guid OrganisationId { get; private set; }
        public UserOrganisation Organisation { get; set; }
        public Guid PlanId { get; private set; }
        public Plan Plan { get; private set; }
        public DateTimeOffset StartDate { get; private set; }
        public DateTimeOffset? EndDate { get; private set; }
        public DateTimeOffset? TrialStartDate { get; private set; }
        public DateTimeOffset? TrialEndDate { get; private set; }
        public DateTimeOffset? UnSubscribedOn { get; set; }
        public SubscriptionStatus Status { get; private set; }
        public BillingCycle BillingCycle { get; private set; }
        public DateTimeOffset NextBillingDate { get; private set; }
        public string? PaymentRef { get; set; }
        public bool RequiresSetup { get; set; } = false;
        public string? PaymentMode { get; set; }
        public IReadOnlyCollection<PlanHistory> PlanHistories => _planHistories.AsReadOnly();
        public IReadOnlyCollection<Invoice> Invoices => _invoices.AsReadOnly();
        public Guid? CurrentPlanHistoryId { get; set; }
        public PlanHistory CurrentPlanHistory { get; private set; }

        private Subscription() { }

        public Subscription(Plan plan, DateTimeOffset startDate, BillingCycle billingCycle)
        {
            Plan = plan;
            StartDate = startDate;
            BillingCycle = billingCycle;
            Status = SubscriptionStatus.PendingPayment;
        }

        public static Subscription CreateSubscription(UserOrganisation organisation, Plan plan, DateTimeOffset startDate, BillingCycle billingCycle)
        {
            var sub = new Subscription
            {
                Organisation = organisation,
                StartDate = startDate,
                BillingCycle = billingCycle,
                Status = SubscriptionStatus.PendingPayment
            };
            // The returned PlanHistory is discarded here; the call serves only to set Plan.
            sub.SetCurrentPlan(plan);

            return sub;
        }

        public void SetActivePlanHistory(PlanHistory planHistory)
        {
            CurrentPlanHistory = planHistory;
        }

        public PlanHistory SetCurrentPlan(Plan plan)
        {
            Guard.Against.Null(plan);

            // Assigns only when the given plan isn't Equal to the current one; either way a fresh
            // history is built afterwards.
            if (!plan.Equals(Plan))
            {
                Plan = plan;
            }
            return GetCurrentPlan();

        }

        public PlanHistory GetCurrentPlan()
        {
            // Monthly picks MonthlyPrice and any other cycle picks YearlyPrice. The start is the
            // current UTC time, not StartDate. Plan must already be set, or reading its prices
            // throws NullReferenceException. Each call yields a new, distinct PlanHistory.
            return new PlanHistory(DateTimeOffset.UtcNow, this, Plan, BillingCycle == BillingCycle.Monthly ? Plan.MonthlyPrice : Plan.YearlyPrice, BillingCycle);
        }
        public void SetNextBillingDate(DateTimeOffset dateTimeOffset)
        {
            NextBillingDate = dateTimeOffset;
        }

        public void SetBillingCycle(BillingCycle billingCycle)
        {
            BillingCycle = billingCycle;
        }

    }
}
