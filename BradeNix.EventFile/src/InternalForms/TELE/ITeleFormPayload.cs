using System.Collections.Generic;
using BradeNix.EventFile.Domain;

namespace BradeNix.EventFile.InternalForms.TELE
{
    ///<summary>
    /// This interface should be used by ONLY deserializers. These objects will not accept data via
    /// their 'getByte()' as they are READ ONLY.
    /// It contains all telematic data, and all telematic proximity data (pro-telematic).
    ///FormVersion Defined By: 'None'
    /// </summary>
    public interface ITeleFormPayload
    {
        ///<summary>
        /// If this form is valid, or containing data.
        ///</summary>
        bool IsValid { get; }
        ///<summary>
        /// Telematic points
        ///</summary>
        List<TelematicPoint> TelematicPoints { get; }

        ///<summary>
        /// Proximity telematic points
        ///</summary>
        List<TelematicVnetPoint> TelematicVnetPoints { get; }
    }
}
