// A caller's use of GenericDomain: an organisation and its users, sign-in, a plan, a subscription and its billing.
using LANBERO.Domain.Common;
using LANBERO.Domain.ValueObjects;
using LANBERO.GenericDomain.Entities;
using LANBERO.Shared.Enums;

// One key both signs the token from the password sign-in and validates it in the token sign-ins
// below; a token checked under another key is refused.
const string jwtKey = "example-signing-key-of-at-least-32-bytes";

var organisation = new UserOrganisation("Acme");
var ada = new User("Ada", "Lovelace", EmailAddress.Create("ada@example.com").Value, organisation);
var bob = new User("Bob", "Builder", EmailAddress.Create("bob@example.com").Value, organisation);
organisation.SetAdminUser(ada);
// The tests expect each admin to be kept once, so this repeat adds nothing and the line below
// prints one admin.
organisation.SetAdminUser(ada);
Console.WriteLine($"Organisation {organisation.Name}: {organisation.Users.Count} users, {organisation.Admins.Count} admin");
// This reads Error rather than Value, because Value throws on this failed result; Error holds the
// not-a-valid-email message.
Console.WriteLine($"EmailAddress.Create(\"bob@\"): {EmailAddress.Create("bob@").Error}");

// Passwords are stored as BCrypt hashes; sign-in checks the plain password against the hash.
ada.AddUserAccount(new UserAccount("activation-1", BCrypt.Net.BCrypt.HashPassword("s3cret!")));
// The stored hash is replaced, so the password sign-in below must use the new password, not the
// first one.
ada.UpdatePassword(BCrypt.Net.BCrypt.HashPassword("n3w-s3cret!"));
ada.ActivateAccount();
Console.WriteLine($"Account activated: {ada.UserAccount.AccountActivated}, password locked: {ada.UserAccount.PasswordLocked}");
// Single throws unless exactly one reset token exists; the tests expect this one to expire about
// thirty minutes on.
Console.WriteLine($"Reset code {ada.CreateResetCode("RESET-42").ResetCode} expires {ada.ResetTokens.Single().ExpiresOn:u}");

var signIn = ada.AuthenticateUser("n3w-s3cret!", jwtKey, ("role", "admin"));
// Value throws if sign-in failed, and the range slice needs a token of at least 24 characters.
Console.WriteLine($"Sign-in by password: {signIn.IsSuccess}, token {signIn.Value.Token[..24]}...");
// The issued token is handed back; the config carries the same key that signed it.
var again = ada.AuthenticateUser(signIn.Value.Token, new JWTTokenHelper.JwtConfig { JwtKey = jwtKey });
Console.WriteLine($"Sign-in by token: {again.IsSuccess}");
Console.WriteLine($"Wrong password: {ada.AuthenticateUser("guess", jwtKey).Error}");
// Ada's token passes validation, but its subject is Ada's Id, so Bob's sign-in fails with the
// another-user message.
Console.WriteLine($"Bob with Ada's token: {bob.AuthenticateUser(signIn.Value.Token, new JWTTokenHelper.JwtConfig { JwtKey = jwtKey }).Error}");

var plan = Plan.CreatePlan("Pro", "For teams", new Money(10m, "EUR"), new Money(100m, "EUR"));
plan.AddFeature(PlanFeature.CreateFeature(plan, new FeatureTypeItem(1, "Seats"), "seats", "10"));
plan.MakePublic();
Console.WriteLine($"Plan {plan.Name}: public {plan.IsPublic}, features {plan.PlanFeatures.Count}");

var subscription = Subscription.CreateSubscription(organisation, plan, DateTimeOffset.UtcNow, BillingCycle.Yearly);
var history = subscription.GetCurrentPlan();
subscription.SetActivePlanHistory(history);
Console.WriteLine($"Subscription {subscription.Status} on {subscription.Plan.Name}, charged {history.Money.Amount} {history.Money.Currency} yearly");

var now = DateTime.UtcNow;
var invoice = Invoice.CreateInvoice(organisation, subscription, history, now, history.Money, now, now.AddYears(1)).SetDueDate(now.AddDays(14));
Console.WriteLine(invoice.InvoiceDescription);

var payment = Payment.CreatePayment(subscription, plan, invoice.Charge, "PAY-0001", true, BillingCycle.Yearly);
payment.Completed();
// The null-forgiving operator relies on Completed having set PaymentDate, which the tests assert.
invoice.SetPaidOn(payment.PaymentDate!.Value);
Console.WriteLine($"Payment {payment.PaymentRef}: pending {payment.IsPending}, paid on {payment.PaymentDate:u}");
