/*
 * Describes a subscription plan: name, description, a monthly and a yearly Money price, and public
 * and recommended flags toggled by paired methods. A Plan keeps two separate lists, plain
 * FeatureType values and PlanFeature rows. A PlanFeature joins a plan to a FeatureTypeItem by id
 * and stores a key/value pair. FeatureTypeItem extends FeatureType with display fields and a
 * read-only list of PlanFeature rows.
 */
using LANBERO.Domain.Common;
using LANBERO.Domain.Guards;
using LANBERO.Domain.ValueObjects;
using LANBERO.Shared.Enums;


namespace LANBERO.GenericDomain.Entities
{
    public class Plan : DomainEntity
    {

        private readonly List<FeatureType> _features = [];
        /// <summary>
        /// The two lists fill independently: AddFeatureTypes creates no PlanFeature rows, and
        /// AddFeature records no FeatureType.
        /// </summary>
        private readonly List<PlanFeature> _planFeatures = [];
        public Plan() { }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public Money MonthlyPrice { get; private set; }
        public Money YearlyPrice { get; private set; }
        public bool IsRecommended { get; private set; }
        public bool IsPublic { get; private set; }

        public IReadOnlyCollection<FeatureType> GetFeatures() => _features.AsReadOnly();

        public IReadOnlyCollection<PlanFeature> PlanFeatures => _planFeatures.AsReadOnly();

        /// <summary>
        /// Only the prices are guarded against null. New plans start neither public nor
        /// recommended, since both flags default to false.
        /// </summary>
        public static Plan CreatePlan(string name, string description, Money monthlyPrice, Money yearlyPrice)
        {
            Guard.Against.Null(monthlyPrice);
            Guard.Against.Null(yearlyPrice);

            return new Plan
            {
                Name = name,
                Description = description,
                MonthlyPrice = monthlyPrice,
                YearlyPrice = yearlyPrice
            };
        }
        public void MakePublic()
        {
            IsPublic = true;
        }

        public void MakePrivate()
        {
            IsPublic = false;
        }

        public void RecommendPlan()
        {
            IsRecommended = true;
        }
        public void UnRecommendPlan()
        {
            IsRecommended = false;
        }

        public void SetName(string name) => Name = name;
        public void SetDescription(string description) => Description = description;

        public void SetMonthlyPrice(Money monthlyPrice) => MonthlyPrice = monthlyPrice;
        public void SetYearlyPrice(Money yearlyPrice) => YearlyPrice = yearlyPrice;

        /// <summary>
        /// params accepts one feature, several, or an array, and duplicates are appended, not
        /// merged.
        /// </summary>
        public void AddFeature(params PlanFeature[] features)
        {

            _planFeatures.AddRange(features);
        }
        public void AddFeatureTypes(params FeatureType[] features)
        {
            _features.AddRange(features);
        }

    }
    public class PlanFeature : DomainEntity
    {
        public Guid PlanId { get; set; }
        public Plan Plan { get; set; }
        public int FeatureTypeId { get; set; }
        public FeatureTypeItem FeatureType { get; set; }
        public required string FeatureKey { get; set; }
        public string? FeatureValue { get; set; }

        public PlanFeature()
        {

        }

        /// <summary>
        /// Copies plan.Id and feature.Id into the foreign keys but sets neither the Plan nor the
        /// FeatureType navigation, and doesn't add the row to plan.PlanFeatures; the caller
        /// attaches it, for example through Plan.AddFeature.
        /// </summary>
        public static PlanFeature CreateFeature(Plan plan, FeatureTypeItem feature, string key, string value)
        {
            Guard.Against.Null(plan);
            Guard.Against.Null(feature);
            Guard.Against.NullOrEmpty(key);
            Guard.Against.NullOrEmpty(value);
            return new PlanFeature
            {
                PlanId = plan.Id,
                FeatureTypeId = feature.Id,
                FeatureKey = key,
                FeatureValue = value
            };
        }


    }

    public class FeatureTypeItem : FeatureType
    {
        private readonly List<PlanFeature> _planFeatures = [];

        /// <summary>
        /// Id and name go to the FeatureType base; FeatureTypeName and FeatureStringFormat are
        /// separate fields this constructor leaves unset.
        /// </summary>
        public FeatureTypeItem(int id, string name) : base(id, name)
        {

        }

        public string FeatureTypeName { get; set; }

        public string FeatureStringFormat { get; set; }

        public IReadOnlyCollection<PlanFeature> PlanFeatures => _planFeatures.AsReadOnly();
    }
}
