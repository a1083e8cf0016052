using System.Collections.Generic;

namespace BrateVo.Drama
{
    /// <summary>
    /// A playable drama: procedures run in order, and a LoadProcedure jumps to one by Name.
    /// </summary>
    public class Drama
    {
        public string Title { get; set; }
        public IEnumerable<Procedure> Procedures { get; set; }
    }

    /// <summary>
    /// One named instruction tree; a null Width or Height keeps the scene's current one.
    /// </summary>
    public class Procedure
    {
        public string Name { get; set; }
        public int? Width { get; set; }
        public int? Height { get; set; }
        public Instruction Instruction { get; set; }
    }

    /// <summary>
    /// Dialog and Container are the generator's names of Message and Panel.
    /// </summary>
    public enum ElementType
    {
        Panel,
        Image,
        Message,
        Container = Panel,
        Dialog = Message,
    }

    public enum ParallelMode
    {
        // 全部の完了を待つ
        CompleteAll,
        // どれかが終われば残りを止める
        CompleteAny,
    }

    public abstract class Effect
    {
        public int Duration { get; set; }
    }

    public class Shake : Effect
    {
        public double Distance { get; set; }
    }

    public class Fade : Effect
    {
        public double Opacity { get; set; }
    }

    /// <summary>
    /// One choice of a WaitReaction: the element to pick, and the Id recorded for it.
    /// </summary>
    public class SelectionItem
    {
        public string ElementName { get; set; }
        public int? Id { get; set; }
    }

    /// <summary>
    /// A choice that makes the next LoadProcedure without a name load ProcedureName.
    /// </summary>
    public class SelectionItemLoadProcedure : SelectionItem
    {
        public string ProcedureName { get; set; }
    }
}
