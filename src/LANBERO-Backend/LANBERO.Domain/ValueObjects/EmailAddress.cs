using System.Net.Mail;
using LANBERO.Domain.Common;

namespace LANBERO.Domain.ValueObjects;

public record EmailAddress
{
    private EmailAddress(string address)
    {
        Address = address;
    }

    public string Address { get; }

    public static Result<EmailAddress> Create(string email)
    {
        if (!MailAddress.TryCreate(email, out var parsed) || parsed.Address != email)
        {
            return Result<EmailAddress>.Failure($"'{email}' is not a valid email address.");
        }
        return Result<EmailAddress>.Success(new EmailAddress(email));
    }
}
