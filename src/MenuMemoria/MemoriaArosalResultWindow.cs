/*
 * Declares an empty window type derived from MemoriaWindowBase.
 */
namespace MenuMemoria{
  public class MemoriaArosalResultWindow : MemoriaWindowBase{
    public MemoriaArosalResultWindow() {
    }
  }
}
