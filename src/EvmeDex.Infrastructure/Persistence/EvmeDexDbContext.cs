/*
 * Defines the EF Core context for the SQLite database, with one DbSet per domain entity. Table
 * mappings come from the configuration classes found in this assembly rather than from this class.
 */
using EvmeDex.Domain.Entities;
using Microsoft.EntityFrameworkCore;

namespace EvmeDex.Infrastructure.Persistence;

public sealed class EvmeDexDbContext : DbContext
{
    public EvmeDexDbContext(DbContextOptions<EvmeDexDbContext> options) : base(options)
    {
    }

    /// <summary>
    /// These expression-bodied properties have no backing field. Each read asks the context for its
    /// set, so the context remains the only owner.
    /// </summary>
    public DbSet<Archivio> Archivi => Set<Archivio>();
    public DbSet<Azienda> Azienda => Set<Azienda>();
    public DbSet<Contatto> Contatti => Set<Contatto>();
    public DbSet<TipoPagamento> TipiPagamento => Set<TipoPagamento>();
    public DbSet<AliquotaIva> AliquoteIva => Set<AliquotaIva>();
    public DbSet<NumeratoreDocumento> NumeratoriDocumento => Set<NumeratoreDocumento>();
    public DbSet<Preventivo> Preventivi => Set<Preventivo>();
    public DbSet<RigaPreventivo> RighePreventivo => Set<RigaPreventivo>();
    public DbSet<Ddt> Ddt => Set<Ddt>();
    public DbSet<RigaDdt> RigheDdt => Set<RigaDdt>();
    public DbSet<Fattura> Fatture => Set<Fattura>();
    public DbSet<RigaFattura> RigheFattura => Set<RigaFattura>();
    public DbSet<FatturaDdt> FattureDdt => Set<FatturaDdt>();
    public DbSet<Scadenza> Scadenze => Set<Scadenza>();
    public DbSet<Pagamento> Pagamenti => Set<Pagamento>();
    public DbSet<AllocazionePagamento> AllocazioniPagamento => Set<AllocazionePagamento>();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Applies every IEntityTypeConfiguration in the assembly that contains this context. An
        // entity configured only in another assembly would fall back to EF conventions.
        modelBuilder.ApplyConfigurationsFromAssembly(typeof(EvmeDexDbContext).Assembly);
        base.OnModelCreating(modelBuilder);
    }
}
