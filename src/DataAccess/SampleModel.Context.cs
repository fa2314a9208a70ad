/*
 * Entity Framework object context for SampleModel that exposes the Demo entity set; every
 * constructor names SampleEntities as the default container and turns lazy loading on.
 */
using System.Data.EntityClient;
using System.Data.Objects;

namespace RequiredBoundFieldDemo.DataAccess
{
    public class SampleEntities : ObjectContext
    {
        private ObjectSet<Demo> _demoes;

        /// <summary>
        /// Reads the connection string named SampleEntities from the application configuration.
        /// </summary>
        public SampleEntities()
            : base("name=SampleEntities", "SampleEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public SampleEntities(string connectionString)
            : base(connectionString, "SampleEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public SampleEntities(EntityConnection connection)
            : base(connection, "SampleEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Created on first access and cached, so one context hands out the same ObjectSet each
        /// time.
        /// </summary>
        public ObjectSet<Demo> Demoes
        {
            get
            {
                if (_demoes == null)
                {
                    _demoes = base.CreateObjectSet<Demo>("Demoes");
                }
                return _demoes;
            }
        }

        public void AddToDemoes(Demo demo)
        {
            base.AddObject("Demoes", demo);
        }
    }
}
