/*
 * Carries a sync target for the migration class it decorates: either one common-data category, or
 * one entity type name with an optional entity sync type. AllowMultiple lets a single migration
 * name several targets.
 */
using System;

namespace Pohoda.Core.Persistence.Migration
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ForceSyncForAttribute : Attribute
    {
        private readonly EntitySyncTypeEnum? entitySyncType;

        public string EntityTypeName { get; }

        public bool IsEntitySyncTypeSpecified => entitySyncType.HasValue;

        /// <summary>
        /// Returns the enum's default value when no sync type was given, so read
        /// IsEntitySyncTypeSpecified first.
        /// </summary>
        public EntitySyncTypeEnum EntitySyncType => entitySyncType.GetValueOrDefault();

        /// <summary>
        /// Left at the enum's default value by both string constructors.
        /// </summary>
        public CommonDataSyncTypeEnum CommonDataSyncDateType { get; }

        public ForceSyncForAttribute(CommonDataSyncTypeEnum commonDataSyncDateType)
        {
            CommonDataSyncDateType = commonDataSyncDateType;
        }

        public ForceSyncForAttribute(string entityTypeName)
        {
            EntityTypeName = entityTypeName;
        }

        public ForceSyncForAttribute(string entityTypeName, EntitySyncTypeEnum entitySyncType)
        {
            EntityTypeName = entityTypeName;
            this.entitySyncType = entitySyncType;
        }
    }
}
