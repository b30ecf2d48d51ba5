/*
 * Represents an uploaded file of users to import, keeping its storage location, processed,
 * archived and deleted flags, and an optional link to an organisation. Create sets only the
 * location; the flags start false.
 */
using LANBERO.Domain.Common;
using LANBERO.Domain.Guards;

namespace LANBERO.GenericDomain.Entities;

public class UserImportFile : DomainEntity
{
    private UserImportFile()
    {
    }

    public string FileLocation { get; private set; }
    public bool Processed { get; private set; }
    public bool Archived { get; private set; }
    public bool Deleted { get; private set; }
    public UserOrganisation Organisation { get; private set; }

    /// <summary>
    /// The location must be non-empty. The organisation is attached afterwards through
    /// SetOrganisation, which accepts any value, including null.
    /// </summary>
    public static UserImportFile Create(string fileLocation)
    {
        Guard.Against.NullOrEmpty(fileLocation);
        return new UserImportFile { FileLocation = fileLocation };
    }

    public void SetOrganisation(UserOrganisation organisation)
    {
        Organisation = organisation;
    }
}
