CREATE PROCEDURE LanroVoCalcAvgUsage
AS
-- Recalculates the average monthly usage of the order recommendations: the invoiced quantity of
-- the item over the last @LBSIPEGP.U_NumMthsAvg months, per month, as LanroVoCreateOrdRec writes it.
UPDATE [@LBSIPEGO]
SET U_AvgUsage = IFNULL((SELECT SUM(INV1.Quantity) FROM INV1 INNER JOIN OINV ON OINV.DocEntry = INV1.DocEntry
                         WHERE INV1.ItemCode = [@LBSIPEGO].U_ItemCode
                           AND date(OINV.DocDate) >= date(GETDATE(), printf('-%d months', (SELECT IFNULL(MIN(U_NumMthsAvg), 0) FROM [@LBSIPEGP])))), 0)
                 / (SELECT (CASE WHEN IFNULL(MIN(U_NumMthsAvg), 0) > 0 THEN MIN(U_NumMthsAvg) ELSE 1 END) FROM [@LBSIPEGP]);
