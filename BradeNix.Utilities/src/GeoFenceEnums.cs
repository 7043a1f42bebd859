/*
 * Two enumerations, both marked for serialization and data contracts, list the kinds of change
 * made to a geofence and the reasons a geofence activation can end.
 */
using System;
using System.Runtime.Serialization;

namespace BradeNix.Utilities
{
    [Serializable]
    [DataContract]
    public enum GeoFenceChangeType
    {
        [EnumMember]
        NoChange = 0,
        /// <summary>
        /// Only NoChange has an explicit value and the rest count up from it, so
        /// MultipleStructuralChanges is 1 and FenceTypeChange is 13; inserting a member renumbers
        /// every member after it.
        /// </summary>
        [EnumMember]
        MultipleStructuralChanges,
        [EnumMember]
        ShapeChange,
        [EnumMember]
        ActiveInactiveChange,
        [EnumMember]
        InclusiveChange,
        [EnumMember]
        IncludeSubgroups,
        [EnumMember]
        GroupChange,
        [EnumMember]
        DayTimeChange,
        [EnumMember] 
        ColorChange,
        [EnumMember]
        NameChange,
        [EnumMember]
        MultipleNonStructuralChanges,
        [EnumMember] 
        Deleted, 
        [EnumMember] 
        VehiclesChange,
        [EnumMember] 
        FenceTypeChange 
    };

    [Serializable]
    [DataContract]
    public enum GeoFenceActivationEndReason
    {
        [EnumMember]
        StillActive = 0,
        /// <summary>
        /// Members after StillActive also number implicitly, from DeviceDeactivatedGeofence at 1 to
        /// VehicleMovedToNewGroup at 8.
        /// </summary>
        [EnumMember]
        DeviceDeactivatedGeofence,
        [EnumMember]
        StructuralGeofenceChange,
        [EnumMember]
        DeviceMovedToNewVehicle,
        [EnumMember]
        GroupRestructure,
        [EnumMember]
        GroupDeleted,
        [EnumMember]
        DeviceDeleted,
        [EnumMember]
        VehicleDeleted,
        [EnumMember]
        VehicleMovedToNewGroup
    };
}
