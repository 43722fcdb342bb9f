using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// A block showing a related entity of the row members (code, description or both).
    /// </summary>
    [Serializable]
    public class EntityBlock : Block
    {
        [NonSerialized]
        private Entity _entity;

        /// <summary>
        /// Creates an entity block with a new identifier.
        /// </summary>
        public EntityBlock()
        {
            DispMode = EntitiesRelationshipsModeEnum.Defaults;
        }

        /// <summary>
        /// Always <see cref="BlockTypeEnum.ENTITY"/>.
        /// </summary>
        public override BlockTypeEnum BlockType
        {
            get { return BlockTypeEnum.ENTITY; }
        }

        /// <summary>
        /// The index of the entity shown.
        /// </summary>
        public int EntityIdx { get; set; }

        /// <summary>
        /// How the members are shown.
        /// </summary>
        public EntitiesRelationshipsModeEnum DispMode { get; set; }

        /// <summary>
        /// The entity, as set directly or as found in the bound data dictionary.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Entity Ent
        {
            get
            {
                if (_entity == null && DataDictionary != null)
                {
                    _entity = DataDictionary.GetEntity(EntityIdx);
                }
                return _entity;
            }
            set
            {
                _entity = value;
                if (value != null)
                {
                    EntityIdx = value.Idx;
                }
            }
        }

        /// <summary>
        /// Binds the block to a data dictionary; the entity is then looked up again.
        /// </summary>
        public override void SetDataDictionary(DataDictionary dataDictionary)
        {
            base.SetDataDictionary(dataDictionary);
            if (dataDictionary != null)
            {
                _entity = null;
            }
        }

        /// <summary>
        /// The entity name.
        /// </summary>
        protected override string DefaultLabel
        {
            get { return Ent != null ? Ent.Name : base.DefaultLabel; }
        }
    }
}
