/*
 * Adds a failure count to a list of ResultEntry; CountError rescans every entry on each read and
 * returns 0 when empty.
 */
using System.Collections.Generic;

namespace MasterDataManager.Model {
    public class ResultEntryCollection : List<ResultEntry> {
        public int CountError {
            get {
                int countFail = 0;
                for (int i = 0; i < Count; i++) {
                    if (!this[i].Success) {
                        countFail++;
                    }
                }
                return countFail;
            }
        }
    }
}
