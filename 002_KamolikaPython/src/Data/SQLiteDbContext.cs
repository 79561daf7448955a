/*
 * Entity Framework context over a SQLite file holding one Prompts table. The relative connection
 * string resolves from the working directory. Only the parameterless constructor calls
 * EnsureCreated, which creates the database and schema if they are missing.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace Kamolika.Python.Data
{
    public class SQLiteDbContext: DbContext
    {
        private string connectionString = $@"Data Source=.\Data\Blogs.db";

        protected readonly IConfiguration Configuration;

        public SQLiteDbContext()
        {
            this.Database.EnsureCreated();
        }

        public SQLiteDbContext(IConfiguration configuration)
        {
            this.Configuration = configuration;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder options) =>options.UseSqlite(connectionString);

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Because of this unique index, saving a second prompt with an existing Name fails.
            modelBuilder.Entity<PromptText>()
                        .HasIndex(b => b.Name)
                        .IsUnique();
            base.OnModelCreating(modelBuilder);
        }

        public DbSet<PromptText> Prompts { get; set; }
    }
}
