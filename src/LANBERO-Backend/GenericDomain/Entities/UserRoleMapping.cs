/*
 * Links one user to one role by storing both ids, and exposes optional navigation references to
 * each.
 */
using LANBERO.Domain.Common;
using LANBERO.Shared.Enums;

namespace LANBERO.GenericDomain.Entities
{
    public class UserRoleMapping : AggregateRoot
    {
        private UserRoleMapping()
        {
        }

        /// <summary>
        /// Fills User, UserId and RoleId. Role stays null. A null argument throws
        /// NullReferenceException when its Id is read.
        /// </summary>
        public static UserRoleMapping Create(User user, UserRoleType userRoleType)
        {
            return new UserRoleMapping()
            { User = user, RoleId = userRoleType.Id, UserId = user.Id };
        }

        public Guid UserId { get; private set; }
        public User? User { get; private set; }
        public int RoleId { get; private set; }
        public UserRole? Role { get; private set; }
    }
}
