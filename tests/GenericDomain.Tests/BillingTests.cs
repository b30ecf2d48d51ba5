/*
 * Exercises the billing entities through their public factories and setters: plans and their
 * features, subscriptions with their plan history, invoices, payments and payment configuration.
 * xUnit builds a new instance for each test, so each test gets its own _organisation and a fresh
 * _plan priced at 10 EUR monthly and 100 EUR yearly. Tuples let one Assert.Equal check several
 * properties at once. Money is a record, so prices compare by amount and currency, not by
 * reference.
 */
using LANBERO.Domain.ValueObjects;
using LANBERO.GenericDomain.Entities;
using LANBERO.Shared.Enums;

namespace GenericDomain.Tests;

public class BillingTests
{
    private static readonly Money Monthly = new(10m, "EUR");
    private static readonly Money Yearly = new(100m, "EUR");
    private readonly UserOrganisation _organisation = new("Acme");
    private readonly Plan _plan = Plan.CreatePlan("Pro", "For teams", Monthly, Yearly);

    [Fact]
    public void Plan_is_created_set_up_and_carries_features()
    {
        var featureType = new FeatureTypeItem(7, "Seats");
        var feature = PlanFeature.CreateFeature(_plan, featureType, "seats", "10");
        _plan.AddFeature(feature);
        _plan.AddFeatureTypes(featureType);
        _plan.MakePublic();
        _plan.RecommendPlan();
        _plan.SetYearlyPrice(new Money(120m, "EUR"));

        // The feature exposes the plan's Id and the feature type's id, 7, along with its key and
        // value.
        Assert.Equal((_plan.Id, 7, "seats", "10"), (feature.PlanId, feature.FeatureTypeId, feature.FeatureKey, feature.FeatureValue));
        Assert.Same(feature, Assert.Single(_plan.PlanFeatures));
        // Feature types added through AddFeatureTypes come back from GetFeatures, apart from
        // PlanFeatures.
        Assert.Same(featureType, Assert.Single(_plan.GetFeatures()));
        // SetYearlyPrice has replaced the 100 EUR yearly price with 120.
        Assert.Equal((true, true, 120m), (_plan.IsPublic, _plan.IsRecommended, _plan.YearlyPrice.Amount));
        _plan.MakePrivate();
        _plan.UnRecommendPlan();
        Assert.Equal((false, false), (_plan.IsPublic, _plan.IsRecommended));
    }

    [Fact]
    public void Plan_needs_prices_and_feature_needs_key_and_value()
    {
        var featureType = new FeatureTypeItem(7, "Seats");

        // A missing monthly or yearly price throws ArgumentNullException, while an empty
        // description is accepted.
        Assert.Throws<ArgumentNullException>(() => Plan.CreatePlan("Pro", "", null!, Yearly));
        Assert.Throws<ArgumentNullException>(() => Plan.CreatePlan("Pro", "", Monthly, null!));
        // Assert.Throws matches the exact type, so an empty key or value must give a plain
        // ArgumentException and a null feature type an ArgumentNullException.
        Assert.Throws<ArgumentException>(() => PlanFeature.CreateFeature(_plan, featureType, "", "10"));
        Assert.Throws<ArgumentException>(() => PlanFeature.CreateFeature(_plan, featureType, "seats", ""));
        Assert.Throws<ArgumentNullException>(() => PlanFeature.CreateFeature(_plan, null!, "seats", "10"));
    }

    [Fact]
    public void Subscription_is_pending_on_its_plan_and_prices_history_by_billing_cycle()
    {
        var subscription = Subscription.CreateSubscription(_organisation, _plan, DateTimeOffset.UtcNow, BillingCycle.Monthly);
        var monthly = subscription.GetCurrentPlan();
        // Because the cycle is switched to yearly before SetCurrentPlan, the new history takes the
        // other plan's yearly price, 200.
        subscription.SetBillingCycle(BillingCycle.Yearly);
        var other = Plan.CreatePlan("Team", "", new Money(20m, "EUR"), new Money(200m, "EUR"));
        // SetCurrentPlan returns the new history and makes other the subscription's Plan; the
        // earlier monthly history keeps its 10 EUR.
        var yearly = subscription.SetCurrentPlan(other);
        subscription.SetActivePlanHistory(yearly);
        var next = DateTimeOffset.UtcNow.AddMonths(1);
        subscription.SetNextBillingDate(next);

        Assert.Equal((SubscriptionStatus.PendingPayment, _organisation), (subscription.Status, subscription.Organisation));
        Assert.Equal((_plan, Monthly, BillingCycle.Monthly), (monthly.Plan, monthly.Money, monthly.BillingCycle));
        Assert.Equal((other, 200m, BillingCycle.Yearly), (subscription.Plan, yearly.Money.Amount, yearly.BillingCycle));
        // SetActivePlanHistory makes yearly the current history, and SetNextBillingDate stores the
        // date as given.
        Assert.Equal((yearly, next), (subscription.CurrentPlanHistory, subscription.NextBillingDate));
        Assert.Same(subscription, yearly.Subscription);
    }

    /// <summary>
    /// Out-of-range days are clamped, not rejected: 0 becomes 1, 32 becomes 31, and 15 is kept.
    /// </summary>
    [Theory]
    [InlineData(0, 1)]
    [InlineData(15, 15)]
    [InlineData(32, 31)]
    public void Plan_history_keeps_renewal_day_within_1_to_31(int day, int expected)
    {
        var history = Subscription.CreateSubscription(_organisation, _plan, DateTimeOffset.UtcNow, BillingCycle.Monthly).GetCurrentPlan();

        history.SetRenewalDay(day);

        Assert.Equal(expected, history.RenewalDay);
    }

    [Fact]
    public void Invoice_carries_charge_dates_and_a_generated_description()
    {
        var subscription = Subscription.CreateSubscription(_organisation, _plan, DateTimeOffset.UtcNow, BillingCycle.Monthly);
        // A fixed UTC date keeps the date assertions exact; converted to DateTimeOffset it has
        // offset zero.
        var start = new DateTime(2026, 12, 1, 0, 0, 0, DateTimeKind.Utc);

        var invoice = Invoice.CreateInvoice(_organisation, subscription, subscription.GetCurrentPlan(), start, Monthly, start, start.AddMonths(1))
            .SetDueDate(start.AddDays(14))
            .SetPaidOn(start.AddDays(3));

        // The expected description is 'Invoice INV-', then twelve characters from A-Z and 2-9,
        // then the organisation and plan names.
        Assert.Matches("^Invoice INV-[A-Z2-9]{12} for Acme : Pro$", invoice.InvoiceDescription);
        // A second invoice must get a different description, so the code is generated anew for
        // each invoice.
        Assert.NotEqual(invoice.InvoiceDescription, Invoice.CreateInvoice(_organisation, subscription, subscription.GetCurrentPlan(), start, Monthly, start, start).InvoiceDescription);
        Assert.Equal((Monthly, (DateTimeOffset)start, (DateTimeOffset)start.AddMonths(1)), (invoice.Charge, invoice.InvoiceDate, invoice.BillingCycleEnd));
        Assert.Equal((start.AddDays(14), start.AddDays(3)), (invoice.DueOn, invoice.PaidOn));
        // A due date or paid date of DateTimeOffset.MinValue is rejected with ArgumentException.
        Assert.Throws<ArgumentException>(() => invoice.SetDueDate(DateTimeOffset.MinValue));
        Assert.Throws<ArgumentException>(() => invoice.SetPaidOn(DateTimeOffset.MinValue));
    }

    [Fact]
    public void Payment_is_pending_until_completed()
    {
        var subscription = Subscription.CreateSubscription(_organisation, _plan, DateTimeOffset.UtcNow, BillingCycle.Monthly);
        var config = new PaymentConfig("Gateway", "{}");

        var payment = Payment.CreatePayment(subscription, _plan, Monthly, "PAY-1", true, BillingCycle.Monthly);
        payment.SetPaymentConfig(config);
        // Before Completed, the payment is pending and has no payment date.
        Assert.Equal((true, null, config), (payment.IsPending, payment.PaymentDate, payment.PaymentConfig));
        payment.Completed();

        Assert.False(payment.IsPending);
        Assert.NotNull(payment.PaymentDate);
        // A null subscription or amount throws ArgumentNullException; an empty reference throws
        // ArgumentException.
        Assert.Throws<ArgumentNullException>(() => Payment.CreatePayment(null!, _plan, Monthly, "PAY-1", true, BillingCycle.Monthly));
        Assert.Throws<ArgumentNullException>(() => Payment.CreatePayment(subscription, _plan, null!, "PAY-1", true, BillingCycle.Monthly));
        Assert.Throws<ArgumentException>(() => Payment.CreatePayment(subscription, _plan, Monthly, "", true, BillingCycle.Monthly));
    }

    [Fact]
    public void Payment_config_holds_items_and_a_default()
    {
        var id = Guid.NewGuid();
        var config = new PaymentConfig(id, "Gateway", "{}", "Cards");
        var itemConfig = new PaymentItemConfig();
        // default passes the default value of the second parameter, and the item keeps the given
        // config list.
        var item = PaymentItem.Create("Card", default, [itemConfig]);
        config.AddPaymentItem(item);
        config.SetDefaultPayment(item);
        var settings = new DomainSettings();
        settings.SetDefaultPayment(config);
        var box = new PaymentConfigBox("Card", "{\"on\":true}");

        // The constructor that takes an id keeps it as the config's Id.
        Assert.Equal(id, config.Id);
        Assert.Same(item, Assert.Single(config.PaymentOptions));
        Assert.Same(item, config.DefaultPaymentItem);
        Assert.Same(itemConfig, Assert.Single(item.Config));
        // SetDefaultPayment on DomainSettings stores the config as its PaymentConfig.
        Assert.Same(config, settings.PaymentConfig);
        Assert.Equal(("Card", "{\"on\":true}"), (box.PaymentName, box.Data));
    }
}
