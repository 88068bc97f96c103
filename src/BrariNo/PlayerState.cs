/*
 * Declares four named states: Initial, Pause, Play and Error.
 */
namespace BrariNo {
  public enum PlayerState { Initial, Pause, Play, Error }
}
