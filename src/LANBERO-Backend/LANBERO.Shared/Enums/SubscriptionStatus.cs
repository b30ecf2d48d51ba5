/*
 * Subscription states; the tests expect a new subscription to start in PendingPayment.
 */
namespace LANBERO.Shared.Enums;

public enum SubscriptionStatus
{
    PendingPayment
}
