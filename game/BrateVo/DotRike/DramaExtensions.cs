/*
 * Turns a libretto into a general drama whose procedure list starts with an initialization
 * procedure, followed by one procedure per section in section order. One generator instance, built
 * from the width, height and settings, produces the initialization instruction first and then
 * every section's instruction.
 */
using BrateVo.Drama.Generator;
using BrateVo.Drama.PrimitiveTypes;
using System.Collections.Generic;
using System.Linq;

namespace BrateVo.DotRike
{
    public static class DramaExtensions
    {
        const int DefaultDuration = 300;

        public static BrateVo.Drama.Drama ToGeneralDrama(this DramaLibretto libretto, string title, int width, int height, GameSettingMasterDrama setting) => new BrateVo.Drama.Drama()
        {
            Title = title,
            Procedures = ToGeneralDramaLibrettos(libretto.Sections, width, height, setting),
        };

        static IEnumerable<BrateVo.Drama.Procedure> ToGeneralDramaLibrettos(IEnumerable<DramaSection> dramaSections, int width, int height, GameSettingMasterDrama setting)
        {
            // One builder is shared by the initialization procedure and every section, so all of
            // them are generated against the same width, height and settings.
            var builder = new InstructionGeneratorImpl(width, height, setting);
            var initializeProcedure = new BrateVo.Drama.Procedure
            {
                Width = width,
                Height = height,
                Instruction = builder.InitializationInstruction,
            };
            // ToArray forces the lazy Select here, so Generate runs once per section, right after
            // the initialization instruction is read, rather than each time Procedures is
            // enumerated.
            return (new[]
            {
                initializeProcedure
            }.Concat(from x in dramaSections.Select((x, i) => new BrateVo.Drama.Procedure
            {
                Name = x.Identifier,
                Width = width,
                Height = height,
                Instruction = builder.Generate(x),
            }) select x)).ToArray();
        }
    }
}
