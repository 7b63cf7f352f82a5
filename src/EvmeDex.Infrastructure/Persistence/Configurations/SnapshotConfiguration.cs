/*
 * Holds the shared mapping for the ClienteSnapshot owned type. It is generic over the owning
 * entity, so any entity that owns a snapshot can pass its owned-navigation builder to Configure.
 * Each snapshot property gets a column name with the Cliente prefix, which keeps the copied client
 * fields from colliding with the owner's own columns of the same name.
 */
using EvmeDex.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace EvmeDex.Infrastructure.Persistence.Configurations;

internal static class SnapshotConfiguration
{
    public static void Configure<TEntity>(OwnedNavigationBuilder<TEntity, ClienteSnapshot> snapshot)
        where TEntity : class
    {
        snapshot.Property(x => x.RagioneSociale).HasColumnName("ClienteRagioneSociale").HasMaxLength(200);
        snapshot.Property(x => x.Nome).HasColumnName("ClienteNome").HasMaxLength(100);
        snapshot.Property(x => x.Cognome).HasColumnName("ClienteCognome").HasMaxLength(100);
        snapshot.Property(x => x.Indirizzo).HasColumnName("ClienteIndirizzo").HasMaxLength(250);
        snapshot.Property(x => x.Cap).HasColumnName("ClienteCap").HasMaxLength(10);
        snapshot.Property(x => x.Comune).HasColumnName("ClienteComune").HasMaxLength(100);
        // Provincia allows ten characters here, while Contatto caps its own Provincia at five, so
        // a value copied from any contact fits.
        snapshot.Property(x => x.Provincia).HasColumnName("ClienteProvincia").HasMaxLength(10);
        snapshot.Property(x => x.Nazione).HasColumnName("ClienteNazione").HasMaxLength(2);
        snapshot.Property(x => x.PartitaIva).HasColumnName("ClientePartitaIva").HasMaxLength(20);
        snapshot.Property(x => x.CodiceFiscale).HasColumnName("ClienteCodiceFiscale").HasMaxLength(20);
        snapshot.Property(x => x.CodiceDestinatario).HasColumnName("ClienteCodiceDestinatario").HasMaxLength(7);
        snapshot.Property(x => x.Pec).HasColumnName("ClientePec").HasMaxLength(254);
        snapshot.Property(x => x.Email).HasColumnName("ClienteEmail").HasMaxLength(254);
    }
}
