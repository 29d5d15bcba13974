  /*
   * Plain value pair of a contribution figure and a point count.
   */
  using UnityEngine;
  public struct SkillPointData
  {
    public SkillPointData(int contribution, int point)
    {
      this.contribution = contribution;
      this.point = point;
    }

    public int contribution;
    public int point;
  }
