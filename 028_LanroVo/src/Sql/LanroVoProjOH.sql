CREATE PROCEDURE LanroVoProjOH
    @WhsList nvarchar(4000)
AS
-- Recalculates the projected stock of the availability lines of the listed warehouses: the
-- running total of the quantities in line order, and Shortage where it falls below zero, as
-- LanroVoCreateProjAvail writes it.
UPDATE [@LBSIMATLPA]
SET U_ProjOnHand = (SELECT SUM(P.U_Quantity) FROM [@LBSIMATLPA] P
                    WHERE P.U_ItemCode = [@LBSIMATLPA].U_ItemCode AND P.U_WhsCode = [@LBSIMATLPA].U_WhsCode
                      AND P.U_LineNum <= [@LBSIMATLPA].U_LineNum)
WHERE instr('|' || @WhsList || '|', '|' || U_WhsCode || '|') > 0;
UPDATE [@LBSIMATLPA]
SET U_Message = (CASE WHEN U_ProjOnHand < 0 THEN 'Shortage' ELSE '' END)
WHERE instr('|' || @WhsList || '|', '|' || U_WhsCode || '|') > 0;
