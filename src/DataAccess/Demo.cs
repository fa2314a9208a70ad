/*
 * Entity type for Demo in the SampleModel conceptual model, tracked by an Entity Framework
 * ObjectContext. Each property setter brackets its field write with ReportPropertyChanging and
 * ReportPropertyChanged, which tells the context's change tracker about the change before
 * SaveChanges. CreateDemo fills every non-nullable property in one call. The attributes let the
 * object serialize as a data contract that keeps object references.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace RequiredBoundFieldDemo.DataAccess
{
    [EdmEntityType(NamespaceName = "SampleModel", Name = "Demo")]
    [Serializable]
    [DataContract(IsReference = true)]
    public class Demo : EntityObject
    {
        private int _id;
        private string _requiredText;
        private int _requiredInteger;
        private decimal _requiredDecimal;
        private string _createdBy;
        private DateTime _createTime;

        /// <summary>
        /// Goes through the public setters, so each value is validated and reported just as a later
        /// assignment would be.
        /// </summary>
        public static Demo CreateDemo(int id, string requiredText, int requiredInteger, decimal requiredDecimal, string createdBy, DateTime createTime)
        {
            Demo demo = new Demo();
            demo.Id = id;
            demo.RequiredText = requiredText;
            demo.RequiredInteger = requiredInteger;
            demo.RequiredDecimal = requiredDecimal;
            demo.CreatedBy = createdBy;
            demo.CreateTime = createTime;
            return demo;
        }

        /// <summary>
        /// Entity key; unlike the other setters, this one reports and writes only when the value
        /// actually differs.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    ReportPropertyChanging("Id");
                    // For a value type, SetValidValue returns the value as given.
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                }
            }
        }

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember]
        public string RequiredText
        {
            get { return _requiredText; }
            set
            {
                ReportPropertyChanging("RequiredText");
                // The false argument marks the string as not nullable, so assigning null throws a
                // constraint exception instead of being stored.
                _requiredText = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("RequiredText");
            }
        }

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember]
        public int RequiredInteger
        {
            get { return _requiredInteger; }
            set
            {
                // Unlike Id, this setter reports a change on every assignment, even of an equal
                // value.
                ReportPropertyChanging("RequiredInteger");
                _requiredInteger = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RequiredInteger");
            }
        }

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember]
        public decimal RequiredDecimal
        {
            get { return _requiredDecimal; }
            set
            {
                ReportPropertyChanging("RequiredDecimal");
                _requiredDecimal = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RequiredDecimal");
            }
        }

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember]
        public string CreatedBy
        {
            get { return _createdBy; }
            set
            {
                ReportPropertyChanging("CreatedBy");
                // Not nullable, like RequiredText, so SetValidValue rejects null.
                _createdBy = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("CreatedBy");
            }
        }

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember]
        public DateTime CreateTime
        {
            get { return _createTime; }
            set
            {
                ReportPropertyChanging("CreateTime");
                _createTime = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CreateTime");
            }
        }
    }
}
