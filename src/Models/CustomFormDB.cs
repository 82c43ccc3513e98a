/*
 * Defines the Entity Framework context that exposes dictionary types and items. It also defines an
 * initializer that seeds the database only when it is created: one city type and three city items,
 * all written in a single SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace CustomForm.Models
{
    public class CustomFormDB: DbContext
    {
        public DbSet<DicType> DicTypes { get; set; }
        public DbSet<DicItem> DicItems { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Removing this convention stops EF from creating and checking its model-hash metadata
            // table.
            modelBuilder.Conventions.Remove<IncludeMetadataConvention>();
            base.OnModelCreating(modelBuilder);
        }
    }

    public class CustomFormDBInitializer : CreateDatabaseIfNotExists<CustomFormDB>
    {
        protected override void Seed(CustomFormDB context)
        {
            try
            {
                // Change detection stays off during the adds and is restored in finally, even when
                // saving throws.
                context.Configuration.AutoDetectChangesEnabled = false;

                List<DicType> dicTypes = new List<DicType>
                {
                    new DicType{Id=Guid.NewGuid().ToString(),Description="城市",IsSystem=false,SeqNo=100,TypeCode="City",TypeName="市"}
                };
                dicTypes.ForEach(t => context.DicTypes.Add(t));

                // Each item points at the seeded type object itself, so one SaveChanges stores the
                // type and its links together.
                List<DicItem> dicItems = new List<DicItem>
                {
                    new DicItem{Id=Guid.NewGuid().ToString(),Description="北京",FirstChar="BJ",ItemText="北京",ItemValue="001",SeqNo=100,TypeCode="City",Type=dicTypes[0],UpdateDate=DateTime.Now},
                    new DicItem{Id=Guid.NewGuid().ToString(),Description="上海",FirstChar="SH",ItemText="上海",ItemValue="002",SeqNo=200,TypeCode="City",Type=dicTypes[0],UpdateDate=DateTime.Now},
                    new DicItem{Id=Guid.NewGuid().ToString(),Description="宁波",FirstChar="NB",ItemText="宁波",ItemValue="003",SeqNo=300,TypeCode="City",Type=dicTypes[0],UpdateDate=DateTime.Now}
                };
                dicItems.ForEach(i => context.DicItems.Add(i));

                context.SaveChanges();
            }
            finally
            {
                context.Configuration.AutoDetectChangesEnabled = true;
            }
        }
    }
}
