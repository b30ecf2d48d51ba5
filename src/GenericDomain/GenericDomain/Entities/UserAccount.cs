/*
 * Holds a user's credentials and account state: stored password, activation code, OTP code, and
 * flags with timestamps for password lock, account lock and activation. Every state change here is
 * internal except SetOTPCode and SetEmailVerified, so other assemblies change lock and password
 * state through User.
 */
using LANBERO.Domain.Common;


namespace LANBERO.GenericDomain.Entities
{
    public class UserAccount : DomainEntity
    {
        private UserAccount() { }
        public UserAccount(string activationCode, string password)
        {
            ActivationCode = activationCode;
            Password = password;
        }

        public string? ActivationCode { get; private set; }
        public string? Password { get; private set; }

        public string PasswordSalt { get; private set; }
        public string? OTPCode { get; private set; }
        public bool PasswordLocked { get; private set; }
        public bool EmailNotified { get; private set; }
        public bool AccountLocked { get; private set; }
        public bool AccountActivated { get; private set; }
        public int LoginAttempts { get; private set; }
        public DateTimeOffset? AccountActivatedOn { get; private set; }
        public DateTimeOffset? AccountLockedOn { get; private set; }
        public DateTimeOffset? EmailNotifiedOn { get; private set; }
        public DateTimeOffset? LastLoginOn { get; private set; }

        public Guid UserId { get; private set; }
        public User User { get; private set; }

        #region Behaviour
        internal void LockPassword()
        {
            PasswordLocked = true;
        }
        internal void UnLockPassword()
        {
            PasswordLocked = false;
        }
        /// <summary>
        /// Activation also clears the account lock but leaves AccountLockedOn as it was.
        /// </summary>
        internal void ActivateAccount()
        {
            AccountActivated = true;
            AccountActivatedOn = DateTimeOffset.UtcNow;
            AccountLocked = false;
        }
        /// <summary>
        /// Unlocking delegates to SetAccountUnLock. Locking stamps AccountLockedOn only when not
        /// already locked, so repeated locks keep the first lock time.
        /// </summary>
        internal void SetAccountLock(bool accountLocked)
        {
            if (!accountLocked)
            {
                SetAccountUnLock();
                return;
            }
            if (!AccountLocked)
            {
                AccountLocked = true;
                AccountLockedOn = DateTimeOffset.Now;
            }
        }
        /// <summary>
        /// Does nothing when already unlocked; otherwise it clears both the flag and its timestamp.
        /// </summary>
        internal void SetAccountUnLock()
        {
            if (AccountLocked)
            {
                AccountLocked = false;
                AccountLockedOn = null;
            }
        }
        public void SetOTPCode(string code)
        {
            OTPCode = code;
        }

        /// <summary>
        /// Acts only when the requested state differs from AccountActivated. True sets the flag and
        /// stamps AccountActivatedOn with UTC time, while false clears the flag and keeps the
        /// earlier date.
        /// </summary>
        public void SetEmailVerified(bool verified)
        {
            if( AccountActivated != verified)
            {
                AccountActivated = verified;
                if (verified)
                {
                    AccountActivated = true;
                    AccountActivatedOn = DateTimeOffset.UtcNow;
                }
                else
                {
                    AccountActivated = false;
                }
               
            }
            
        }

        /// <summary>
        /// Storing a new password also unlocks it, which releases the lock set when
        /// User.AddUserAccount attached the account.
        /// </summary>
        internal void UpdatePassword(string password)
        {
            Password = password;
            UnLockPassword();
        }
        #endregion

    }
}
