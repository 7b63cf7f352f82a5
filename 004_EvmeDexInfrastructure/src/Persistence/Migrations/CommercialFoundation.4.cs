using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using EvmeDex.Infrastructure.Persistence;

#nullable disable

namespace EvmeDex.Infrastructure.Persistence.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(EvmeDexDbContext))]
    [Migration("20260721212900_CommercialFoundation")]
    public partial class CommercialFoundation : Migration
    {
    }
}
