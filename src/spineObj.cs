/*
 * Names every animation state as one enum nested in spineObj: idle, load and shot states for
 * groups 0–10, 100–104 and 200–203, then two-state hit pairs. Values follow declaration order, so
 * inserting a name shifts every later value.
 */
namespace Spine {
    public class spineObj {
        public enum ANIMATIONSTATE {
            idle_0, idle_1, idle_2, idle_3, idle_4, idle_5, idle_6, idle_7, idle_8, idle_9, idle_10,
            load_0, load_1, load_2, load_3, load_4, load_5, load_6, load_7, load_8, load_9, load_10,
            shot_0, shot_1, shot_2, shot_3, shot_4, shot_5, shot_6, shot_7, shot_8, shot_9, shot_10,
            idle_100, idle_101, idle_102, idle_103, idle_104,
            load_100, load_101, load_102, load_103, load_104,
            shot_100, shot_101, shot_102, shot_103, shot_104,
            idle_200, idle_201, idle_202, idle_203,
            load_200, load_201, load_202, load_203,
            shot_200, shot_201, shot_202, shot_203,
            gun_hit_0, gun_hit_1, laser_hit_0, laser_hit_1, cut_hit_0, cut_hit_1,
            rabbit_hit_0, rabbit_hit_1, cat_hit_0, cat_hit_1, tuna_hit_0, tuna_hit_1
        }
    }
}
