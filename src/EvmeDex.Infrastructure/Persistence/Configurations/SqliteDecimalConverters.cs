using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace EvmeDex.Infrastructure.Persistence.Configurations;

/// <summary>
/// Converter che memorizzano i campi decimal come INTEGER INT64 su SQLite.
/// Il valore viene moltiplicato per un fattore fisso (100, 1000 o 10000) e arrotondato
/// all'intero, lontano da zero sui valori a metà; in lettura l'intero viene diviso per lo
/// stesso fattore. Così decimal(n,2) diventa un intero di centesimi e si ottengono valori
/// esatti senza preconversioni nei repository.
/// </summary>
internal static class SqliteDecimalConverters
{
    /// <summary>
    /// Rounding happens before the cast, so 12.345 at factor 100 becomes 1234.5, rounds away from
    /// zero to 1235, and reads back as 12.35. A value whose scaled form exceeds the long range
    /// makes Convert.ToInt64 throw an OverflowException.
    /// </summary>
    private static ValueConverter<decimal, long> Create(decimal factor) =>
        new(v => Convert.ToInt64(decimal.Round(v * factor, 0, MidpointRounding.AwayFromZero)),
            v => v / factor);

    /// <summary>
    /// This keeps the same rounding as Create, but a null is passed through in both directions, so
    /// a NULL column stays distinct from a zero amount.
    /// </summary>
    private static ValueConverter<decimal?, long?> CreateNullable(decimal factor) =>
        new(v => v.HasValue
                ? Convert.ToInt64(decimal.Round(v.Value * factor, 0, MidpointRounding.AwayFromZero))
                : null,
            v => v.HasValue ? v.Value / factor : null);

    /// <summary>decimal(n,2) &rarr; INTEGER di centesimi.</summary>
    public static readonly ValueConverter<decimal, long> Scale2 = Create(100);

    /// <summary>decimal(n,3) &rarr; INTEGER di millesimi di unità.</summary>
    public static readonly ValueConverter<decimal, long> Scale3 = Create(1000);

    /// <summary>decimal(n,4) &rarr; INTEGER di decimillesimi di unità.</summary>
    public static readonly ValueConverter<decimal, long> Scale4 = Create(10000);

    /// <summary>decimal? (n,2) &rarr; INTEGER di centesimi (NULL &rarr; NULL).</summary>
    public static readonly ValueConverter<decimal?, long?> NullableScale2 = CreateNullable(100);

    /// <summary>decimal? (n,3) &rarr; INTEGER di millesimi di unità (NULL &rarr; NULL).</summary>
    public static readonly ValueConverter<decimal?, long?> NullableScale3 = CreateNullable(1000);

    /// <summary>decimal? (n,4) &rarr; INTEGER di decimillesimi di unità (NULL &rarr; NULL).</summary>
    public static readonly ValueConverter<decimal?, long?> NullableScale4 = CreateNullable(10000);
}
