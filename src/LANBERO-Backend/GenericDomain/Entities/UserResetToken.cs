/*
 * Represents a password-reset code tied to a user, with an expiry time and a separate expired
 * flag. Instances come only from Create, which validates all three inputs.
 */
using Common = LANBERO.Domain.Common;
using LANBERO.Domain.Guards;
using System;

namespace LANBERO.GenericDomain.Entities
{
    public class UserResetToken : Common.DomainEntity
    {
        private UserResetToken()
        {
        }

        private UserResetToken(string resetCode, DateTimeOffset expiresOn, User user)
        {
            ResetCode = resetCode;
            ExpiresOn = expiresOn;
            User = user;
        }

        public static UserResetToken Create(string resetCode, DateTimeOffset expiresOn, User user)
        {
            Guard.Against.NullOrEmpty(resetCode);
            // Creation is rejected when the expiry is earlier than the current UTC time.
            Guard.Against.LessThan(expiresOn, DateTimeOffset.UtcNow, "Date Time");
            Guard.Against.Null(user);
            return new UserResetToken(resetCode, expiresOn, user);
        }

        /// <summary>
        /// Only the flag changes; ExpiresOn keeps its original value, so a token can be flagged
        /// expired before that time passes.
        /// </summary>
        public void SetExpired()
        {
            Expired = true;
        }

        public string ResetCode { get; private set; }
        public DateTimeOffset ExpiresOn { get; private set; }
        public bool Expired { get; private set; }
        public User User { get; private set; }
    }
}
