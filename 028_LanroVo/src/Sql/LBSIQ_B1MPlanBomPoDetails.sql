CREATE PROCEDURE LBSIQ_B1MPlanBomPoDetails
    @ItemCode nvarchar(20)
AS
-- An item and, depth first, its bill of materials as purchase order lines take them: first the
-- item itself at level 0 with its TreeType, then each component with its level, its quantity per
-- unit of the item and its outside processing PO factor ITT1.U_LBSIOSPoFactor, 1 when unset.
WITH B (ItemCode, Level, Quantity, OSPoFactor, Sort) AS (
    SELECT ITT1.Code, 1, ITT1.Quantity / (CASE WHEN OITT.Qauntity > 0 THEN OITT.Qauntity ELSE 1 END),
           (CASE WHEN IFNULL(ITT1.U_LBSIOSPoFactor, 0) = 0 THEN 1 ELSE ITT1.U_LBSIOSPoFactor END),
           printf('%04d', ITT1.ChildNum)
    FROM ITT1 INNER JOIN OITT ON OITT.Code = ITT1.Father
    WHERE ITT1.Father = @ItemCode
    UNION ALL
    SELECT ITT1.Code, B.Level + 1, B.Quantity * ITT1.Quantity / (CASE WHEN OITT.Qauntity > 0 THEN OITT.Qauntity ELSE 1 END),
           (CASE WHEN IFNULL(ITT1.U_LBSIOSPoFactor, 0) = 0 THEN 1 ELSE ITT1.U_LBSIOSPoFactor END),
           B.Sort || '-' || printf('%04d', ITT1.ChildNum)
    FROM B INNER JOIN ITT1 ON ITT1.Father = B.ItemCode INNER JOIN OITT ON OITT.Code = ITT1.Father
    WHERE B.Level < 20)
SELECT OITM.ItemCode, IFNULL(OITM.TreeType, 'N') AS TreeType, 0 AS Level, 1.0 AS Quantity, 1.0 AS OSPoFactor, '' AS Sort
FROM OITM WHERE OITM.ItemCode = @ItemCode
UNION ALL
SELECT B.ItemCode, OITM.TreeType, B.Level, B.Quantity, B.OSPoFactor, B.Sort
FROM B INNER JOIN OITM ON OITM.ItemCode = B.ItemCode
ORDER BY 6;
