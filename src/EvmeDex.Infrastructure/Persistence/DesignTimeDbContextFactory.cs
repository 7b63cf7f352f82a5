using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace EvmeDex.Infrastructure.Persistence;

// Factory usata dagli strumenti EF Core per creare migrazioni senza avviare l’API.
public sealed class DesignTimeDbContextFactory : IDesignTimeDbContextFactory<EvmeDexDbContext>
{
    /// <summary>
    /// An in-memory connection is enough because migration tools only need the model, not a real
    /// file.
    /// </summary>
    public EvmeDexDbContext CreateDbContext(string[] args)
    {
        var options = new DbContextOptionsBuilder<EvmeDexDbContext>()
            .UseSqlite("Data Source=:memory:")
            .Options;

        // Uses only the options constructor, so the model matches the one used at run time.
        return new EvmeDexDbContext(options);
    }
}
