/*
 * Holds one coating's reflection and absorption data, either as one wavelength-independent item
 * (simple) or as per-wavelength items (advanced), and answers reflection, absorption or
 * transmission queries at any wavelength. Queries go through SearchList, a wavelength-keyed map
 * built lazily from CoatingData. Exact hits return directly; other wavelengths are clamped or
 * linearly interpolated from the nearest stored neighbours, and the result is added to the map so
 * a repeat query is a direct hit. Each instance gets a GUID InternalName at construction, which
 * clone keeps or replaces and the static lookup searches by.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace OpticData
{
    public class FX64_Coating
    {
        /// <summary>
        /// Selects which value GetValueAtWavelength returns; anything other than Transmission or
        /// Reflection falls to Absorption.
        /// </summary>
        public enum QueryCoatingValueEnum
        {
            Reflection,
            Transmission,
            Absorption
        }
        public bool IsDeleted
        {
            get
            {
                return _isDeleted;
            }
            set
            {
                _isDeleted = value;
            }
        }
        /// <summary>
        /// Not serialized; while empty it is rebuilt from CoatingData on each read, and
        /// ToDictionary throws if two items share a wavelength. Once non-empty it is not rebuilt,
        /// so items added to CoatingData later are not seen until SearchList is replaced.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public Dictionary<double, FX64_CoatingItem> SearchList
        {
            get
            {
                if (_searchList.Count == 0)
                {
                    _searchList = _coatingData.ToDictionary(
                        i => i.Wavelength, i => i
                    );
                }
                return _searchList;
            }
            set
            {
                _searchList = value;
            }
        }

        private FX64_Color _coatingOverrideColor = null;
        /// <summary>
        /// With no colour set, each read returns a new white FX64_Color without storing it, so the
        /// getter never yields null.
        /// </summary>
        public FX64_Color CoatingOverrideColor
        {
            get
            {
                if (_coatingOverrideColor == null)
                    return new FX64_Color(System.Drawing.Color.White);
                else
                    return _coatingOverrideColor;
            }
            set
            {
                _coatingOverrideColor = value;
            }
        }

        private bool _bUseOverrideColor = false;
        public bool bUseOverrideColor
        {
            get
            {
                return _bUseOverrideColor;
            }
            set
            {
                _bUseOverrideColor = value;
            }
        }

        private List<FX64_CoatingItem> _coatingData = new List<FX64_CoatingItem>();
        private string _coatingName = "";
        private CoatingTypeEnum _coatingType = CoatingTypeEnum.SimpleCoating;
        private bool _isCustomCoating = true;
        private bool _isDeleted = false;
        private String _internalName = "";
        private Boolean _inUse = false;
        private Dictionary<double, FX64_CoatingItem> _searchList = new Dictionary<double, FX64_CoatingItem>();

        public bool InUse
        {
            get
            {
                return _inUse;
            }
            set
            {
                _inUse = value;
            }
        }

        public CoatingTypeEnum CoatingType
        {
            get
            {
                return _coatingType;
            }
            set
            {
                _coatingType = value;
            }
        }

        public String CoatingName
        {
            get
            {
                return _coatingName;
            }
            set
            {
                _coatingName = value;
            }
        }

        public List<FX64_CoatingItem> CoatingData
        {
            get
            {
                return _coatingData;
            }
            set
            {
                _coatingData = value;
            }
        }

        public bool IsCustomCoating
        {
            get
            {
                return _isCustomCoating;
            }
            set
            {
                _isCustomCoating = value;
            }
        }

        public String InternalName
        {
            get
            {
                return _internalName;
            }
            set
            {
                _internalName = value;
            }
        }

        /// <summary>
        /// Leaves CoatingType at SimpleCoating with empty CoatingData; ToString indexes
        /// CoatingData[0], so data must be added before it is called.
        /// </summary>
        public FX64_Coating()
        {
            _internalName = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Stores the caller's list itself, so later edits to that list change this coating.
        /// </summary>
        public FX64_Coating(String argName, List<FX64_CoatingItem> argCoatingData)
        {
            _internalName = Guid.NewGuid().ToString();
            CoatingType = CoatingTypeEnum.AdvancedCoating;
            CoatingName = argName;
            CoatingData = argCoatingData;
        }

        /// <summary>
        /// Wavelength -1 lies below any positive wavelength, so every query returns this item's
        /// values by clamping, never by interpolation.
        /// </summary>
        public FX64_Coating(double argReflection, double argAbsorption)
        {
            _internalName = Guid.NewGuid().ToString();
            CoatingType = CoatingTypeEnum.SimpleCoating;
            CoatingData = new List<FX64_CoatingItem>{
                new FX64_CoatingItem(-1,argReflection,argAbsorption)
            };
            CoatingName = "";
        }

        public override string ToString()
        {
            if (CoatingType == CoatingTypeEnum.SimpleCoating)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                sb.Append("R ");
                sb.Append(CoatingData[0].Reflection);
                sb.Append(" A ");
                sb.Append(CoatingData[0].Absorption);
                sb.Append(" T ");
                sb.Append(CoatingData[0].Transmission);

                return sb.ToString();
            }
            else if (CoatingType == CoatingTypeEnum.AdvancedCoating)
            {
                return CoatingName;
            }
            else
            {
                return base.ToString();
            }
        }

        /// <summary>
        /// With createNewID true the copy keeps its fresh GUID and default InUse (false) and
        /// IsCustomCoating (true); otherwise it takes this coating's identity and flags. Items are
        /// cloned one by one, so edits to the copy's data leave this coating untouched, and the
        /// copy builds its own SearchList on first query.
        /// </summary>
        public FX64_Coating clone(bool createNewID) {
            FX64_Coating c = new FX64_Coating();
            if (!createNewID)
            {
                c._internalName = InternalName;
                c.InUse = InUse;
                c.IsCustomCoating = IsCustomCoating;
            }
            c.CoatingName = this.CoatingName;
            c.CoatingType = this.CoatingType;
            foreach (FX64_CoatingItem item in this.CoatingData)
            {
                c.CoatingData.Add(item.clone());
            }
            return c;
        }
        
        /// <summary>
        /// Rebuilt on each non-exact query; as a deferred sequence it is sorted again by each of
        /// the two searches below.
        /// </summary>
        private IOrderedEnumerable<FX64_CoatingItem> orderedList = null;

        internal double GetValueAtWavelength(double argWaveLength, QueryCoatingValueEnum argQueriedValue)
        {            
            FX64_CoatingItem exactValue;
            SearchList.TryGetValue(argWaveLength, out exactValue);

            if (exactValue != null)
            {
                switch (argQueriedValue)
                {
                    case QueryCoatingValueEnum.Transmission:
                        return exactValue.Transmission;
                    case QueryCoatingValueEnum.Reflection:
                        return exactValue.Reflection;
                    default:
                        return exactValue.Absorption;
                }
            }

            // upperValue holds the nearest stored item below the query and lowerValue the nearest
            // above. Example: items at 400 and 600, query 450: upperValue is the 400 item,
            // lowerValue the 600 item.
            orderedList = SearchList.Values.OrderBy(s => s.Wavelength);
            var upperValue = orderedList.LastOrDefault(value => value.Wavelength < argWaveLength);
            var lowerValue = orderedList.FirstOrDefault(value => value.Wavelength > argWaveLength);

            // Query below every stored wavelength: clamped to the lowest item, which is cached
            // as-is under the queried key, so its Wavelength differs from the key.
            if (upperValue == null && lowerValue != null)
            {
                SearchList.Add(argWaveLength, lowerValue);
                switch (argQueriedValue)
                {
                    case QueryCoatingValueEnum.Transmission:
                        return lowerValue.Transmission;
                    case QueryCoatingValueEnum.Reflection:
                        return lowerValue.Reflection;
                    default:
                        return lowerValue.Absorption;
                }
            }

            // Query above every stored wavelength: clamped to the highest item and cached the same
            // way.
            if (upperValue != null && lowerValue == null)
            {
                SearchList.Add(argWaveLength, upperValue);
                switch (argQueriedValue)
                {
                    case QueryCoatingValueEnum.Transmission:
                        return upperValue.Transmission;
                    case QueryCoatingValueEnum.Reflection:
                        return upperValue.Reflection;
                    default:
                        return upperValue.Absorption;
                }
            }

            // Reflection and absorption are interpolated separately; transmission then follows
            // from them. Example: R 10 at 400 and R 30 at 600, query 450 gives 10 + 20 × 50 / 200
            // = 15. Cached items join SearchList.Values and can serve as neighbours later.
            if (upperValue != null && lowerValue != null)
            {
                FX64_CoatingItem valueAbove = new FX64_CoatingItem(argWaveLength,
                    calculateTargetIntensity(
                        argWaveLength,
                        lowerValue.Wavelength,
                        lowerValue.Reflection,
                        upperValue.Wavelength,
                        upperValue.Reflection),
                    calculateTargetIntensity(
                        argWaveLength,
                        lowerValue.Wavelength,
                        lowerValue.Absorption, 
                        upperValue.Wavelength, 
                        upperValue.Absorption));
                SearchList.Add(argWaveLength, valueAbove);
                switch (argQueriedValue)
                {
                    case QueryCoatingValueEnum.Transmission:
                        return valueAbove.Transmission;
                    case QueryCoatingValueEnum.Reflection:
                        return valueAbove.Reflection;
                    default:
                        return valueAbove.Absorption;
                }
            }            

            // Reached when SearchList is empty, so a coating without items reports 0.
            return 0;
        }

        /// <summary>
        /// The caller passes the neighbour above as the "higher" pair and the one below as the
        /// "lower" pair; their wavelengths lie strictly on either side of the query, so the divisor
        /// is never zero.
        /// </summary>
        private static double calculateTargetIntensity(double argWaveLength, double argNextHigherWavelength, double argNextHigherIntensity, double argNextLowerWavelength, double argNextLowerIntensity)
        {
            return argNextLowerIntensity + (argNextHigherIntensity - argNextLowerIntensity) * (argWaveLength - argNextLowerWavelength) / (argNextHigherWavelength - argNextLowerWavelength);
        }

        /// <summary>
        /// Returns the first coating in ralneDex.FX64_Utility.Coatings with a matching
        /// InternalName, or null when none matches.
        /// </summary>
        public static FX64_Coating GetCoatingFromInternalName(string argInternalName)
        {
            return ralneDex.FX64_Utility.Coatings.Where(c => c.InternalName == argInternalName).FirstOrDefault();
        }
    }
}
